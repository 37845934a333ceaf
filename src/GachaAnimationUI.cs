/*
 * Drives the gacha opening sequence and the card reveal that follows it. OnEnable resets every
 * piece through DisableAllGo, then either goes straight to the results when the skip setting is on
 * or plays the first timeline; choosing a bookmark plays the second timeline. OnShowGachaResult
 * spawns one result card per reward in GachaManager and spaces the cards by each rarity's reveal
 * sound. RevealExitButton counts reveals until the pull size is reached, then saves and fades in
 * the exit button. Each Show method switches on one object and turns nothing off, so DisableAllGo
 * is what puts them back.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;

namespace CyneTro
{
    public class GachaAnimationUI : BaseCanvasItemList
    {
        public static GachaAnimationUI I;


        public Transform bookMarkBackParent;
        public Transform bookmarkBackParent2;
        public Transform bookmarkFrontParent;
        public GameObject videoGachaGo;
        public GameObject gachaFolderParentGo;
        public GameObject gachaInteractGo;
        public GameObject openFolderGo;
        public GameObject floatingFolderGo;

        public GameObject resultParentGo;
        public GameObject result1xGo;
        public GameObject result10xGo;

        public PlayableDirector playableDirector;
        public TimelineAsset cutscene1;
        public TimelineAsset cutscene2;

        public GachaResultCard gachaResultCardPrefab;
        public GachaResultCard result1x;
        public GachaResultCard[] result10x;

        public int resultRevealAmount;
        public int resultRevealNeeded;

        public CanvasGroup exitButton;
        public CanvasGroup tutorialInteractText;

        public AudioClip revealRewardSfxBasic;
        public AudioClip revealRewardSfxUncommon;
        public AudioClip revealRewardSfxRare;
        public AudioClip revealRewardSfxEpic;
        public AudioClip revealRewardSfxLegend;


        public UnityEvent onStartRevealReward;
        public UnityEvent onFinishRevealReward;

        protected override void Awake()
        {
            base.Awake();
            I = this;
        }

        /// <summary>
        /// GOD shares the legendary clip, and any other value falls back to the basic clip.
        /// </summary>
        public AudioClip GetRevealSfx(RarityType rarityType)
        {
            switch (rarityType)
            {
                case RarityType.BASIC:
                    return revealRewardSfxBasic;
                case RarityType.UNCOMMON:
                    return revealRewardSfxUncommon;
                case RarityType.RARE:
                    return revealRewardSfxRare;
                case RarityType.EPIC:
                    return revealRewardSfxEpic;
                case RarityType.LEGENDARY:
                    return revealRewardSfxLegend;
                case RarityType.GOD:
                    return revealRewardSfxLegend;
            }
            return revealRewardSfxBasic;
        }

        void OnEnable()
        {
            DisableAllGo();

            // When skipping, the result parents show at once and the reveal starts without any
            // timeline.
            if (GachaManager.I.IsSkipGachaAnim)
            {
                gachaFolderParentGo.SetActive(true);
                resultParentGo.SetActive(true);
                floatingFolderGo.SetActive(false);
                OnShowGachaResult();
            }
            else
            {
                playableDirector.playableAsset = cutscene1;
                playableDirector.Play();
            }
        }
        private void OnDisable()
        {
            // Resumes the music when the animation canvas closes.
            AudioManager.I.PauseMusic(false);
        }
        public void OnShowGachaResult()
        {
            var cg = GachaManager.I;
            base.Init();
            onStartRevealReward?.Invoke();
            // The numeric value of the pull amount enum is the number of reveals RevealExitButton
            // waits for.
            resultRevealNeeded = (int)cg.curGachaAmount;
            resultRevealAmount = 0;
            StartCoroutine(ItemRevealCor());


            IEnumerator ItemRevealCor()
            {
                // One second of real time passes before the first card, whatever Time.timeScale
                // is.
                yield return new WaitForSecondsRealtime(1);
                foreach (var item in cg.rewardDatas)
                {
                    var curSfx = GetRevealSfx(item.baseItemSo.RaritySo.rarityType);
                    // The next card waits 60% of this card's reveal sound, so a 2.5 s clip gives
                    // 1.5 s. Every rarity needs a clip assigned because its length is read.
                    float delay = curSfx.length * 0.6f;
                    GachaResultCard card = Instantiate(gachaResultCardPrefab, itemParent);
                    card.Init(item, curSfx);

                    yield return new WaitForSecondsRealtime(delay);
                }
                onFinishRevealReward?.Invoke();
            }
        }

        public void RevealExitButton()
        {
            resultRevealAmount++;
            // The exit button starts at alpha 0 from DisableAllGo and fades to 1 over one second
            // once the count reaches the pull size.
            if (resultRevealAmount >= resultRevealNeeded)
            {
                SaveManager.I.SaveAll();
                exitButton.gameObject.SetActive(true);
                exitButton.DOFade(1, 1);
            }
        }

        public void OnClickBookmark(int bookmarkIndex)
        {
            gachaInteractGo.SetActive(false);
            openFolderGo.SetActive(true);

            // Every back bookmark is shown and every front one hidden, then the chosen index
            // swaps, so exactly one front bookmark stays visible. bookmarkIndex must be a valid
            // child index in both parents.
            foreach (Transform item in bookmarkBackParent2)
            {
                item.gameObject.SetActive(true);
            }
            foreach (Transform item in bookmarkFrontParent)
            {
                item.gameObject.SetActive(false);
            }
            bookmarkBackParent2.GetChild(bookmarkIndex).gameObject.SetActive(false);
            bookmarkFrontParent.GetChild(bookmarkIndex).gameObject.SetActive(true);

            playableDirector.playableAsset = cutscene2;
            playableDirector.Play();

        }

        public void DisableAllGo()
        {
            exitButton.gameObject.SetActive(false);
            exitButton.alpha = 0;
            videoGachaGo.SetActive(false);
            gachaFolderParentGo.SetActive(false);
            gachaInteractGo.SetActive(false);
            openFolderGo.SetActive(false);
            resultParentGo.SetActive(false);
            result1xGo.SetActive(false);
            result10xGo.SetActive(false);
            // Blockers return to full alpha so the rewards are covered again for the next pull.
            Color color = result1x.rewardBlocker.color;
            color.a = 1;
            result1x.rewardBlocker.color = color;

            foreach (var item in result10x)
            {
                Color colorChild = item.rewardBlocker.color;
                colorChild.a = 1;
                item.rewardBlocker.color = colorChild;
            }

            // The floating folder is the only object this method turns on.
            floatingFolderGo.SetActive(true);
        }

        public void FadeScene(UnityAction action)
        {
            UIManager.I.SceneTransAutoCor(action, Color.white, 0f, 0f);
        }
        public void ShowGachaVideo()
        {
            videoGachaGo.SetActive(true);
        }

        public void ShowGachaFolderParent()
        {
            gachaFolderParentGo.SetActive(true);
        }

        public void ShowGachaInteract()
        {
            gachaInteractGo.SetActive(true);
        }

        public void ShowGachaOpenFolder()
        {
            openFolderGo.SetActive(true);
        }
        public void ShowGachaResultParent()
        {
            resultParentGo.SetActive(true);
        }

        public void ShowGachaResult1x()
        {
            result1xGo.SetActive(true);
        }

        public void ShowGachaResult10x()
        {
            result10xGo.SetActive(true);
        }
    }
}
