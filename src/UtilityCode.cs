/*
 * Static helpers used across the game: weighted random picks over drop tables, object pooling by
 * toggling the children of a parent, UI rect and scroll positioning, particle recolouring, time
 * formatting and DOTween-based motion. The weighted pickers share one roulette scheme: they sum
 * the weights, draw a point in that range and subtract each weight in turn until the point is used
 * up. Pooling treats inactive children as free slots. PoolSpawn activates them and calls PoolGrow
 * for any shortfall. The serializable entry classes at the end are the tables that these pickers
 * and the reward rolls read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace CyneTro
{
    public class UtilityCode : MonoBehaviour
    {
        /// <summary>
        /// Returns id unchanged if it is free, otherwise appends a counter starting at 0. With "a"
        /// and "a0" taken, it tries "a", then "a0", then returns "a1". The counter is always added
        /// to the original id, not stacked.
        /// </summary>
        public static string GetKeyInDict<T>(string id,Dictionary<string, T> dict)
        {
            var i = 0;
            var newID = id;
            while (dict.ContainsKey(newID))
            {
                newID = id + i;
                i += 1;
            }

            return newID;
        }
        /// <summary>
        /// Orders items by key, highest first, and moves each transform to the sibling slot that
        /// matches its new position. It then refills the same list so callers see the sorted order.
        /// OrderByDescending is stable, so equal keys keep their earlier order.
        /// </summary>
        public static void SortByKeyAndReorder<T>(List<T> items, Func<T, int> keySelector)
            where T : Component
        {
            var sorted = items.OrderByDescending(keySelector).ToList();

            for (var i = 0; i < sorted.Count; i++)
                sorted[i].transform.SetSiblingIndex(i);

            items.Clear();
            items.AddRange(sorted);
        }

        public static void ChangeParticleColor(ParticleSystem vfx, Color color)
        {
            // main is a struct accessor, but writes through this copy still reach the particle
            // system, so no reassignment is needed.
            var main = vfx.main;
            main.startColor = color;
        }

        public static void ChangeParticleColor(ParticleSystem[] vfx, Color color)
        {
            foreach (var vf in vfx)
            {
                ChangeParticleColor(vf, color);
            }
        }
        public static string GetRichTextColorCode(Color32 color)
        {
            // Each channel is written as two upper-case hex digits, so Color32(255, 128, 0)
            // becomes "#FF8000". Alpha is dropped here.
            return string.Format("#{0:X2}{1:X2}{2:X2}", color.r, color.g, color.b);
        }
        public static string GetRichTextColorCodeWithAlpha(Color32 color)
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", color.r, color.g, color.b,color.a);
        }
        public static void ChangeParticleColorWithChild(ParticleSystem vfxParent, Color color)
        {
            // GetComponentsInChildren includes the parent system itself, so the whole hierarchy is
            // recoloured.
            ChangeParticleColor(vfxParent.GetComponentsInChildren<ParticleSystem>(), color);
        }

        public static void ChangeParticleColorWithChild(ParticleSystem[] vfxParent, Color color)
        {
            foreach (var vf in vfxParent)
            {
                ChangeParticleColor(vf.GetComponentsInChildren<ParticleSystem>(), color);
            }
        }

        public static void InvokeDelayedUnityEventList(List<UnityEvent> events)
        {
            MEC.Timing.RunCoroutine(_());

            IEnumerator<float> _()
            {
                // The list is enumerated while the coroutine runs, so it must not be modified
                // until the last event has fired, or foreach throws.
                foreach (var item in events)
                {
                    // In MEC, yielding float.NegativeInfinity waits one frame. So the first event
                    // fires on the next frame, each later one fires a frame after the one before,
                    // and null entries are skipped.
                    yield return float.NegativeInfinity;
                    item?.Invoke();

                }
            }
        }

        public static void SnapScrollRectView(ScrollRect scrollRect, RectTransform source, RectTransform target)
        {
            // Forces layout to run so the positions read below reflect the current content.
            Canvas.ForceUpdateCanvases();
            Vector2 viewportLocalPosition = scrollRect.viewport.localPosition;
            Vector2 childLocalPosition = target.localPosition;
            // Places source at the negative of the viewport and target offsets, so the target ends
            // up at the viewport's origin. With the viewport at (0,0) and the target at (0,-300),
            // source moves to (0,300).
            Vector2 result = new Vector2(
                0 - (viewportLocalPosition.x + childLocalPosition.x),
                0 - (viewportLocalPosition.y + childLocalPosition.y)
            );
            source.localPosition = result;
        }

        public static long GetTotalAccumulatedVal(long n, long baseVal, long incVal)
        {
            // Sums baseVal + incVal*k for k from 1 to n. With n=3, base 10 and inc 5, that is
            // 15+20+25 = 30 + 5*3*4/2 = 60. The product includes n(n+1), which is always even, so
            // the division by 2 is exact.
            return n * baseVal + incVal * n * (n + 1) / 2;
        }

        public static void ReactivateGo(GameObject go)
        {
            // Turning the object off and on again reruns OnDisable and OnEnable on its components,
            // so anything started in OnEnable starts again.
            go.SetActive(false);
            go.SetActive(true);
        }

        public static void SetRectLeft(RectTransform rt, float left)
        {
            rt.offsetMin = new Vector2(left, rt.offsetMin.y);
        }

        public static void SetRectRight(RectTransform rt, float right)
        {
            // offsetMax is measured outward from the top-right corner, so the right and top insets
            // are negated to move those edges inward.
            rt.offsetMax = new Vector2(-right, rt.offsetMax.y);
        }

        public static void SetRectTop(RectTransform rt, float top)
        {
            rt.offsetMax = new Vector2(rt.offsetMax.x, -top);
        }

        public static void SetRectBottom(RectTransform rt, float bottom)
        {
            rt.offsetMin = new Vector2(rt.offsetMin.x, bottom);
        }

        public static void SetRectAll(RectTransform rt, float size)
        {
            // Insets all four edges from the anchors by the same amount.
            UtilityCode.SetRectLeft(rt, size);
            UtilityCode.SetRectTop(rt, size);
            UtilityCode.SetRectRight(rt, size);
            UtilityCode.SetRectBottom(rt, size);
        }
        
        public enum CanvasTransitionDirection
        {
            UP,
            DOWN,
            LEFT,
            RIGHT
        }
        
        /// <summary>
        /// Start and end offsets for a slide. prevObjTargetPos is where the outgoing panel ends up,
        /// and nextObjStartingPos is where the incoming one starts before it slides to the origin.
        /// </summary>
        public class CanvasTransitionSetting
        {
            public Vector2 prevObjTargetPos, nextObjStartingPos;
            
            public CanvasTransitionSetting(Vector2 prevObjTargetPos,Vector2 nextObjStartingPos)
            {
                this.prevObjTargetPos = prevObjTargetPos;
                this.nextObjStartingPos = nextObjStartingPos;
            }
        }

        public static void SetRandomRotationY(Transform transform)
        {
            // Integer Range excludes its maximum, so the yaw is a whole degree from 0 to 359. The
            // x and z rotation are reset to 0.
            int val = Random.Range(0, 360);
            transform.localEulerAngles = new Vector3(0, val, 0);
        }
        /// <summary>
        /// Adds amount inactive copies under poolParent. Inactive children are what PoolSpawn
        /// treats as available.
        /// </summary>
        public static void PoolGrow(GameObject objPrefab, Transform poolParent, int amount)
        {
            for (int i = 0; i < amount; i++)
            {
                Instantiate(objPrefab, poolParent).SetActive(false);
            }
        }
        
        public static RarityType GetRarityWeighted(List<WeightedRarityDrop> dropTable)
        {
            float totalWeight = 0;
            foreach (var item in dropTable)
            {
                totalWeight += item.dropRate;
            }

            // This is a roulette pick. With weights 70, 20 and 10 and a draw of 85, 85-70 = 15
            // stays above 0 and 15-20 = -5 ends the loop, so the second entry wins. Each entry's
            // chance is its weight over the total.
            float val = Random.Range(0, totalWeight);
            
            foreach (var item in dropTable)
            {
                val -= item.dropRate;
                // Because the test is <= 0, a first entry with weight 0 can still win when the
                // draw is exactly 0.
                if (val <= 0)
                {
                    return item.rarity;
                }
            }

            // Reached only if no subtraction took val to 0 or below, as with an empty table.
            return RarityType.BASIC;
        }
        
        public static int GetIndexRateWeighted(List<WeightedIndexRate> dropTable)
        {
            float totalWeight = 0;
            foreach (var item in dropTable)
            {
                totalWeight += item.dropRate;
            }

            float val = Random.Range(0, totalWeight);
            
            foreach (var item in dropTable)
            {
                val -= item.dropRate;
                if (val <= 0)
                {
                    return item.index;
                }
            }

            // Same roulette as GetRarityWeighted. Returns 0 when nothing is picked, which is also
            // what an entry with index 0 returns.
            return 0;
        }
        
        public static ObjDrop GetObjDropRateWeighted(List<WeightedObjDropRate> dropTable)
        {
            ObjDrop objDrop = null;
            
            float totalWeight = 0;
            foreach (var item in dropTable)
            {
                totalWeight += item.dropRate;
            }

            float val = Random.Range(0, totalWeight);
            
            foreach (var item in dropTable)
            {
                val -= item.dropRate;
                if (val <= 0)
                {
                    return item.objDrop;
                }
            }

            // Same roulette as GetRarityWeighted. Stays null for an empty table.
            return objDrop;
        }
        
        /// <summary>
        /// Same roulette, over item assets. Returns null when the table is empty.
        /// </summary>
        public static BaseItemSo GetItemSoDropRateWeighted(List<WeightedItemSoDropRate> dropTable)
        {
            BaseItemSo itemSoDrop = null;
            
            float totalWeight = 0;
            foreach (var item in dropTable)
            {
                totalWeight += item.dropRate;
            }

            float val = Random.Range(0, totalWeight);
            
            foreach (var item in dropTable)
            {
                val -= item.dropRate;
                if (val <= 0)
                {
                    return item.itemSoDrop;
                }
            }

            return itemSoDrop;
        }
        
        /// <summary>
        /// Produces one entry per UI element, in the same order, taking each baseItemData as it is.
        /// </summary>
        public static BaseItemData[] GetAllBaseItemData(BaseItemUI[] baseItemUIs)
        {
            List<BaseItemData> result = new List<BaseItemData>();
            
            foreach (var item in baseItemUIs)
            {
                result.Add(item.baseItemData);
            }

            return result.ToArray();
        }

        public static void ScrollRectToY(ScrollRect scrollRect,RectTransform contentParent,Transform target)
        {
            // Layout is forced first so the world positions compared below are up to date.
            Canvas.ForceUpdateCanvases();

            // This is the content's offset from the target in the scroll rect's local space. Only
            // its y is applied below, so the horizontal scroll stays where it is.
            Vector2 targetPosition = (Vector2)scrollRect.transform.InverseTransformPoint(contentParent.position) - (Vector2)scrollRect.transform.InverseTransformPoint(target.position);

            Vector2 finalPos = contentParent.anchoredPosition;
            finalPos.y = targetPosition.y;

            contentParent.anchoredPosition = finalPos;
        }
        
        public static void StretchAllUI(RectTransform uiRect)
        {
            // Anchoring to the parent's corners with zero size delta and zero position makes the
            // rect exactly fill its parent.
            uiRect.pivot = Vector2.one * 0.5f;
            uiRect.anchorMin = Vector2.zero;
            uiRect.anchorMax = Vector2.one;
            uiRect.anchoredPosition = Vector2.zero;
            uiRect.sizeDelta = Vector2.zero;
        }
        
        public static void PopScale(Transform source,Vector3 popSize,Vector3 finalSize,float popSizeDuration,float finalSizeDuration)
        {
            try
            {
                // The second tween starts from the first one's OnComplete, so the scale goes
                // linearly to popSize and then linearly to finalSize. The catch only covers
                // exceptions raised while the first tween is set up, not ones raised later in the
                // callback.
                source.DOScale(popSize, popSizeDuration).SetEase(Ease.Linear).OnComplete(() =>
                {
                    source.DOScale(finalSize, finalSizeDuration).SetEase(Ease.Linear);
                });
            }
            catch (Exception e)
            {
                print(e);
            }
        }
        /// <summary>
        /// Activates up to amount inactive children of poolParent, in hierarchy order. For any
        /// shortfall it creates that many new inactive copies and calls itself for them. With 2
        /// free children and amount 5, it activates 2, adds 3, and the nested call activates those
        /// 3.
        /// </summary>
        public static void PoolSpawn(GameObject objPrefab, Transform poolParent,int amount = 1)
        {
            int spawnedAmount = 0;
            foreach (Transform objParent in poolParent)
            {
                if (spawnedAmount >= amount)
                {
                    break;
                }

                GameObject obj = objParent.gameObject;
                if (!obj.gameObject.activeSelf)
                {
                    obj.gameObject.SetActive(true);
                    spawnedAmount++;
                }
            }

            if (spawnedAmount < amount)
            {
                int remainSpawnAmount = amount - spawnedAmount;
                PoolGrow(objPrefab,poolParent,remainSpawnAmount);
                PoolSpawn(objPrefab, poolParent,remainSpawnAmount);
            }
        }
        public static void PoolSpawn(GameObject objPrefab, Transform poolParent,out GameObject spawnedObj,int amount = 1)
        {
            int spawnedAmount = 0;
            spawnedObj = null;
            foreach (Transform objParent in poolParent)
            {
                if (spawnedAmount >= amount)
                {
                    break;
                }

                GameObject obj = objParent.gameObject;
                if (!obj.gameObject.activeSelf)
                {
                    obj.gameObject.SetActive(true);
                    spawnedAmount++;

                    // Overwritten on each activation, and again by the nested call when the pool
                    // grows, so it ends as the last object activated. For amount 1 it is the
                    // single spawned object.
                    spawnedObj = obj;
                }
            }

            if (spawnedAmount < amount)
            {
                int remainSpawnAmount = amount - spawnedAmount;
                PoolGrow(objPrefab,poolParent,remainSpawnAmount);
                PoolSpawn(objPrefab, poolParent,out spawnedObj,remainSpawnAmount);
            }
        }
        
        /// <summary>
        /// Same off-then-on toggle as ReactivateGo, so components that start in OnEnable start
        /// again.
        /// </summary>
        public static void PlayVfxSetActive(GameObject vfx)
        {
            vfx.SetActive(false);
            vfx.SetActive(true);
        }

        public static void LoadData<T>(List<T> items, string key, Action<T> action)
        {
            // Easy Save returns the stored list, or the list passed in when the key is absent.
            // Only the local parameter is reassigned, so the caller's list is not replaced. The
            // loaded items reach the caller only through action.
            items = ES3.Load(key, items);
            foreach (var item in items)
            {
                action.Invoke(item);
            }
        }

        public static string GetRandomString(int size)
        {
            // Holds 36 symbols. Integer Range excludes its upper bound, so indices run from 0 to
            // 35. A size of 0 returns an empty string.
            string input = "abcdefghijklmnopqrstuvwxyz0123456789";
            string result = "";
            for (int i = 0; i < size; i++)
            {
                result += input[UnityEngine.Random.Range(0, input.Length)];
            }
            return result;
        }

        public static void ResetTransform(Transform transform)
        {
            // Resets local position and rotation only. Scale is left as it is.
            transform.localPosition = Vector3.zero;
            transform.localEulerAngles = Vector3.zero;
        }

        public static Vector3 RandomPointInBox(Vector3 center, Vector3 size)
        {
            // Random.value lies in [0,1], so each axis offset falls in [-size/2, size/2] around
            // center.
            return center + new Vector3(
                (UnityEngine.Random.value - 0.5f) * size.x,
                (UnityEngine.Random.value - 0.5f) * size.y,
                (UnityEngine.Random.value - 0.5f) * size.z
            );
        }
        
        public static Vector3 RandomPointInBox(Transform box)
        {
            // Treats the transform as a unit cube scaled by its localScale. The point is picked in
            // that local box, turned by the world rotation and offset from the world position.
            // Parent scaling is not applied.
            Vector3 localPoint = new Vector3(
                (UnityEngine.Random.value - 0.5f) * box.localScale.x,
                (UnityEngine.Random.value - 0.5f) * box.localScale.y,
                (UnityEngine.Random.value - 0.5f) * box.localScale.z
            );
            
            Vector3 rotatedPoint = box.rotation * localPoint;
            
            return box.position + rotatedPoint;
        }

        public static void LookAtYOnly(Transform source, Transform target)
        {
            // Gives the target the source's own height, so the look only turns about the vertical
            // axis.
            Vector3 res = new Vector3(target.position.x, source.position.y, target.position.z);
            source.LookAt(res);
        }
        
        public static void LookAtYOnly(Transform source, Vector3 target)
        {
            Vector3 res = new Vector3(target.x, source.position.y, target.z);
            source.LookAt(res);
        }
        
        public static void LookAtYOnlySmooth(Transform source, Transform target, float rotSpeed)
        {
            Vector3 direction = target.position - source.position;
            
            // Each call moves a fraction rotSpeed * deltaTime of the way toward facing the target.
            // It must be called every frame to converge, and a higher rotSpeed turns faster.
            Quaternion targetRotation = Quaternion.Slerp(
                source.rotation,
                Quaternion.LookRotation(direction),
                rotSpeed * Time.deltaTime);

            // Zeroing the x and z components keeps the turn about the vertical axis and discards
            // pitch and roll.
            targetRotation.x = 0;
            targetRotation.z = 0;

            source.rotation = targetRotation;
        }
        
        public static void RotateInteract(Transform source, Vector3 targetRotation, float rotateSpeed)
        {
            // rotateSpeed is passed as the tween duration in seconds, so a larger value rotates
            // more slowly.
            source.DOLocalRotate(targetRotation, rotateSpeed).SetEase(Ease.Linear);
        }

        public static float GetRandomNumberVector2(Vector2 number)
        {
            // Float Range includes both ends, so the result lies in [x, y].
            return Random.Range(number.x, number.y);
        }
        
        #region COLLECTION
        /// <summary>
        /// Roulette over raw weights that returns the chosen position. With weights 1 and 3 and a
        /// draw of 2.5, 2.5-1 = 1.5 and then 1.5-3 &lt;= 0, so it returns index 1. Returns 0 for an
        /// empty list.
        /// </summary>
        public static int GetRandomIndexDropRate(List<float> dropRate)
        {
            float totalWeight = 0;
            foreach (var item in dropRate)
            {
                totalWeight += item;
            }
            float val = Random.Range(0, totalWeight);
            
            for (int i = 0; i < dropRate.Count; i++)
            {
                val -= dropRate[i];
                
                if (val <= 0)
                {
                    return i;
                }
            }

            return 0;
        }
        
        public static void Shuffle<T>(List<T> inputList)
        {
            // Each position swaps with a random position at or after it. Because integer Range
            // excludes its maximum, randomIndex stays inside the list. Lists of 0 or 1 items are
            // left unchanged.
            for (int i = 0; i < inputList.Count - 1; i++)
            {
                T temp = inputList[i];
                int randomIndex = Random.Range(i, inputList.Count);
                inputList[i] = inputList[randomIndex];
                inputList[randomIndex] = temp;
            }
        }
        
        public static void ShuffleChildIndex(Transform parent)
        {
            List<int> indexes = new List<int>();
            List<Transform> childsList = new List<Transform>();
            for (int i = 0; i < parent.childCount; i++)
            {
                indexes.Add(i);
                childsList.Add(parent.GetChild(i));
            }
            
            // Each child, in its original order, is moved to a random index from 0 to
            // childCount-1. Draws can repeat and each move shifts the others, so the final order
            // depends on the whole sequence of moves.
            foreach (var item in childsList)
            {
                item.SetSiblingIndex(indexes[Random.Range(0,indexes.Count)]);
            }    
        }
        #endregion
        
        #region ARRAY
        public static void SetActiveArray(GameObject[] gos, bool activate)
        {
            foreach (var go in gos)
            {
                go.SetActive(activate);    
            }
        }
        #endregion
        
        #region LIST
        public static void SetActiveList(List<GameObject> gos , bool activate)
        {
            foreach (var go in gos)
            {
                go.SetActive(activate);
            }
        }
        #endregion
        
        #region CHILD
        public static void SetActiveChild(Transform parent, bool activate)
        {
            foreach (Transform obj in parent)
            {
                obj.gameObject.SetActive(activate);
            }
        }

        public static void DestroyChild(Transform parent)
        {
            // Destroy takes effect at the end of the frame, so enumerating while destroying skips
            // no child. The children remain present until then.
            foreach (Transform obj in parent)
            {
                Destroy(obj.gameObject);
            }
        }
        
        public static void DestroyChildImmediate(Transform parent)
        {
            // Walks backwards, since each destroy removes the child from the parent at once.
            for (int i = parent.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(parent.GetChild(i).gameObject);
            }
        }
        #endregion
        
        #region UI
        public static void SetIconSize(RectTransform imageTransform, bool tallIcon)
        {
            if (tallIcon)
            {
                // Width is set from height: a tall icon becomes half as wide as it is high, and
                // any other icon becomes square. Height is unchanged.
                imageTransform.sizeDelta = new Vector2(imageTransform.sizeDelta.y / 2, imageTransform.sizeDelta.y);
            }
            else
            {
                imageTransform.sizeDelta = new Vector2(imageTransform.sizeDelta.y, imageTransform.sizeDelta.y);
            }
        }
        #endregion

        /// <summary>
        /// Compares squared distances, which rank candidates the same as real distances without a
        /// square root. Returns null for an empty list, keeps the earlier object on a tie, and logs
        /// for each item.
        /// </summary>
        public static Transform FindNearestObj(Transform pivotTransform, List<Transform> listObjs)
        {
            print($"Find Nearest Obj for {pivotTransform.name} {listObjs.Count}");

            Transform result = null;
            
            float distance = Mathf.Infinity;
            Vector3 position = pivotTransform.position;

            foreach (var go in listObjs)
            {
                print("For Loop " + pivotTransform.name);
                Vector3 diff = go.position - position;
                float curDistance = diff.sqrMagnitude;
                
                if (curDistance < distance)
                {
                    distance = curDistance;
                    result = go;
                    print("closest obj for " + pivotTransform.name + " is " + result.name);
                }
            }

            return result;
        }

        public static string GetTimeTextMS(long secs)
        {
            TimeSpan time = TimeSpan.FromSeconds(secs);
            
            // Only the minutes and seconds parts are shown, so hours fall away. 3725 s (1 h 2 min
            // 5 s) gives "02:05".
            string timerString = string.Format("{0:D2}:{1:D2}",time.Minutes,time.Seconds);
            
            return timerString;
        }

        public static string GetTimeText(long secs)
        {
            TimeSpan time = TimeSpan.FromSeconds(secs);

            string timerString;
            // Hours is the part within a day. So 3725 s gives "01:02:05", 125 s gives "02:05", and
            // 90000 s (one day and one hour) gives "01:00:00".
            if (time.Hours > 0)
            {
                timerString = string.Format("{0:D2}:{1:D2}:{2:D2}",time.Hours,time.Minutes,time.Seconds);
            }
            else
            {
                timerString = string.Format("{0:D2}:{1:D2}",time.Minutes,time.Seconds);
            }
            
            return timerString;
        }

        public static string GetTimeTextChar(long secs)
        {
            TimeSpan time = TimeSpan.FromSeconds(secs);
            
            string timerString;

            // 90000 s gives "1Days 1Hours", 3725 s gives "01H:02M:05S" and 65 s gives "01M:05S".
            if (time.Days > 0)
            {
                timerString = string.Format("{0}Days {1}Hours",time.Days,time.Hours);
            }
            else if (time.Hours > 0)
            {
                timerString = string.Format("{0:D2}H:{1:D2}M:{2:D2}S",time.Hours,time.Minutes,time.Seconds);
            }
            else
            {
                timerString = string.Format("{0:D2}M:{1:D2}S",time.Minutes,time.Seconds);
            }
            
            return timerString;
        }
        
        public string GetTimeAbbrevTextChar(long secs)
        {
            TimeSpan time = TimeSpan.FromSeconds(secs);

            string timerString;
     
            // D1 pads each number to at least one digit. 3600 s gives "1H", 3725 s gives "1H 2M",
            // 65 s gives "1M 5S" and 5 s gives "5S". Days are not shown. Unlike its neighbours,
            // this is an instance method, and it logs its result.
            if (time.Hours > 0 && time.Minutes <= 0)
            {
                timerString = string.Format("{0:D1}H",time.Hours);
            }
            else if (time.Hours > 0 && time.Minutes > 0)
            {
                timerString = string.Format("{0:D1}H {1:D1}M",time.Hours,time.Minutes);
            }
            else if (time.Hours <= 0 && time.Minutes > 0)
            {
                timerString = string.Format("{0:D1}M {1:D1}S",time.Minutes,time.Seconds);
            }
            else
            {
                timerString = string.Format("{0:D1}S",time.Seconds);
            }

            print(timerString);
            
            return timerString;
        }

        public static void DoCanvasTransition(CanvasTransitionDirection canvasTransitionDirection, Transform prevObj, Transform nextObj,
            float durationTransition = 1f)
        {
            // Each direction slides the incoming panel in from the opposite side. For UP, the
            // incoming panel starts at (0, -1080) and rises to the origin while the outgoing panel
            // rises to (0, 1080).
            CanvasTransitionSetting canvasTransitionSettingUp = new CanvasTransitionSetting(new Vector2(0, 1080),
                new Vector2(0, -1080));
            
            CanvasTransitionSetting canvasTransitionSettingDown = new CanvasTransitionSetting(new Vector2(0, -1080),
                new Vector2(0, 1080));
            
            CanvasTransitionSetting canvasTransitionSettingLeft = new CanvasTransitionSetting(new Vector2(-1920, 0),
                new Vector2(1920, 0));
            
            CanvasTransitionSetting canvasTransitionSettingRight = new CanvasTransitionSetting(new Vector2(1920, 0),
                new Vector2(-1920, 0));

            CanvasTransitionSetting canvasTransitionSetting;

            switch (canvasTransitionDirection)
            {
                case CanvasTransitionDirection.UP:
                    canvasTransitionSetting = canvasTransitionSettingUp;
                    break;
                case CanvasTransitionDirection.DOWN:
                    canvasTransitionSetting = canvasTransitionSettingDown;
                    break;
                case CanvasTransitionDirection.LEFT:
                    canvasTransitionSetting = canvasTransitionSettingLeft;
                    break;
                case CanvasTransitionDirection.RIGHT:
                    canvasTransitionSetting = canvasTransitionSettingRight;
                    break;
                default:
                    // Any other value falls back to the UP slide.
                    canvasTransitionSetting = canvasTransitionSettingUp;
                    break;
            }

            // Both panels are activated first so the incoming one is visible while it slides. The
            // outgoing one is hidden only when its tween completes.
            prevObj.gameObject.SetActive(true);
            nextObj.gameObject.SetActive(true);
        
            prevObj.localPosition = Vector2.zero;
            nextObj.localPosition = canvasTransitionSetting.nextObjStartingPos;

            // SetUpdate(true) makes the tweens run independently of Time.timeScale, so the slide
            // still plays while the game is paused.
            nextObj.DOLocalMove(Vector3.zero, durationTransition).SetUpdate(true);
            prevObj.DOLocalMove(canvasTransitionSetting.prevObjTargetPos, durationTransition).SetUpdate(true).OnComplete(
                () =>
                {
                    prevObj.gameObject.SetActive(false);
                });
        }

        /// <summary>
        /// The save holds an id string under keySave, which is looked up in
        /// databaseSo.baseItemList. Returns null when nothing was saved or when the id is not in
        /// the database.
        /// </summary>
        public static BaseSo SetLoadBaseSo(string keySave, BaseDatabaseSo databaseSo)
        {
            if (!ES3.KeyExists(keySave))
            {
                return null;
            }
            
            string soKey = ES3.Load<string>(keySave);

            if (!databaseSo.baseItemList.ContainsKey(soKey))
            {
                return null;
            }
            return databaseSo.baseItemList[soKey];
        }
        
        /// <summary>
        /// Rolls each entry separately with the same percent test as GiveRandomReward, keeping only
        /// the hits.
        /// </summary>
        public static BaseItemData[] GetRandomItemRewards(WeightedItemSoDropRate[] itemDropRate)
        {
            List<BaseItemData> result = new List<BaseItemData>();

            foreach (var item in itemDropRate)
            {
                var itemdata = GetRandomItemReward(item);
                if (itemdata !=  null)
                {
                    result.Add(itemdata);
                }
            }
            
            return result.ToArray();
        }

        public static BaseItemData GetRandomItemReward(WeightedItemSoDropRate itemDropRate)
        {
            if(Random.Range(0.000f,99.9999f) < itemDropRate.dropRate)
            {
                // The amount range is not read here, so the item data is built from the asset
                // alone.
                return new BaseItemData(itemDropRate.itemSoDrop);
            }

            return null;
        }
    }
    
    [Serializable]
    public class WeightedRarityDrop
    {
        public RarityType rarity;
        public float dropRate;
    }
    
    [Serializable]
    public class WeightedIndexRate
    {
        public int index;
        public float dropRate;
    }
    
    /// <summary>
    /// Drop-table entry whose dropRate is the roulette weight used by GetObjDropRateWeighted. The
    /// defaults give weight 100 and an amount range of (1, 1).
    /// </summary>
    [Serializable]
    public class WeightedObjDropRate
    {
        public ObjDrop objDrop;
        public float dropRate = 100;
        public Vector2 amountVec = Vector2.one;
    }
    
    /// <summary>
    /// Drop-table entry read two ways: as a roulette weight by GetItemSoDropRateWeighted and as a
    /// percent chance by the reward rolls. amountVec bounds the rolled amount.
    /// </summary>
    [Serializable]
    public class WeightedItemSoDropRate
    {
        public BaseItemSo itemSoDrop;
        public float dropRate = 100;
        public Vector2 amountVec = Vector2.one;
        
        public WeightedItemSoDropRate(BaseItemSo itemSoDrop, float dropRate, Vector2 amountVec)
        {
            this.itemSoDrop = itemSoDrop;
            this.dropRate = dropRate;
            this.amountVec = amountVec;
        }
    }
    
    [Serializable]
    public class ObjDrop
    {
        public GameObject obj;
        public Vector2Int amountRandom;
    }
    
    [Serializable]
    public class StringTextLoc
    {
        [TextArea]
        public string stringText;
        public UnityEngine.Localization.LocalizedString stringTextLoc;
        
        public StringTextLoc(string stringText)
        {
            this.stringText = stringText;
        }

        public StringTextLoc()
        {
            
        }

        /// <summary>
        /// Asks the localization manager for the localized text, passing stringText as the
        /// fallback. If that call throws, stringText is returned instead.
        /// </summary>
        public string StringText
        {
            get
            {
                try
                {
                    return LocalizationManager.Instance.GetLocString(stringTextLoc,stringText);
                }
                catch (Exception)
                {
                    return stringText;
                }
            }
        }
    }
}
