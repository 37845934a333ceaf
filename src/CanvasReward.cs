/*
 * Shows earned items either as one icon or as a rebuilt list with one prefab instance per item.
 * Each call makes one of the two containers visible and hides the other.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CyneTro {
    public class CanvasReward : MonoBehaviour
    {
        public Image rewardIcon;
        
        public GameObject singleRwdGo;
        public GameObject multipleRwdGo;
        public Transform rwdListParent;
        public GameObject multipleRwdItemPrefab;
        public void ShowReward(BaseItemSo itemSo) {
            singleRwdGo.SetActive(true);
            multipleRwdGo.SetActive(false);
            rewardIcon.sprite = itemSo.icon;
        }
        
        public void ShowReward(BaseItemSo[] itemSos) {
            singleRwdGo.SetActive(false);
            multipleRwdGo.SetActive(true);
            // Old entries are destroyed first, so a new batch replaces the previous one instead of
            // adding to it.
            UtilityCode.DestroyChild(rwdListParent);
            foreach (var itemSo in itemSos) {
                var go = Instantiate(multipleRwdItemPrefab, rwdListParent);
                // This sets the first Image found on the instance or its children. The prefab's
                // icon Image must therefore come before any other Image in its hierarchy.
                go.GetComponentInChildren<Image>().sprite = itemSo.icon;
            }
        }
    }

}
