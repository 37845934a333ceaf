/*
 * Drives a tutorial popup that pages through the entries of a TutorialSo asset. Init stores the
 * asset, resets a sibling BaseNextPrev component to the first page and draws it. OnChangePage
 * redraws after each page change and latches a seen-all flag once the last index is reached. SetUI
 * reads the current index from BaseNextPrev to fill the text, the screenshot or video, the buttons
 * and the page counter.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Video;

namespace CyneTro
{
    public class CanvasTutorialPopup : MonoBehaviour
    {
        /// <summary>
        /// Static reference set in Awake, so the popup that woke most recently is the one it holds.
        /// </summary>
        public static CanvasTutorialPopup I;

        [HideInInspector] public TutorialSo curTutorSo;

        [SerializeField] public TextMeshProUGUI pageText;

        [SerializeField] public TextMeshProUGUI tutorTitleText;
        [SerializeField] public TextMeshProUGUI tutorDescText;

        [SerializeField] public GameObject prevBtn;
        [SerializeField] public GameObject nextBtn;
        [SerializeField] public GameObject closeBtn;

        [SerializeField] public VideoPlayer videoPlayer;
        [SerializeField] public RawImage tutorVideoRawImage;
        [SerializeField] public Image tutorScreenshotImage;

        /// <summary>
        /// Once OnChangePage sets this, it stays true until the next Init, so the close button
        /// remains visible after paging back.
        /// </summary>
        [HideInInspector] public bool hasSeenAllTutor;

        private BaseNextPrev baseNextPrev;

        private void Awake()
        {
            I = this;
            baseNextPrev = GetComponent<BaseNextPrev>();
        }

        /// <summary>
        /// Needs Awake to have run first, because it uses the cached BaseNextPrev; the asset is
        /// stored before SetUI, which reads it.
        /// </summary>
        public void Init(TutorialSo curTutorSo)
        {
            hasSeenAllTutor = false;

            this.curTutorSo = curTutorSo;
            baseNextPrev.SetMaxVal(curTutorSo.tutorialDatas.Length);
            baseNextPrev.curIndex = 0;
            SetUI();
        }

        public void OnChangePage(int index)
        {
            // Reaching or passing the last index is what unlocks closing a multi-page tutorial.
            if (index >= baseNextPrev.maxIndex) hasSeenAllTutor = true;
            SetUI();
        }

        void SetUI()
        {
            var curTutorial = curTutorSo.tutorialDatas[baseNextPrev.curIndex];

            // With a single entry there is nothing to page through, so closing is allowed at once
            // and the paging controls are hidden.
            if (curTutorSo.tutorialDatas.Length <= 1)
            {
                closeBtn.SetActive(true);
                nextBtn.SetActive(false);
                prevBtn.SetActive(false);
                pageText.gameObject.SetActive(false);
            }
            else
            {
                if (hasSeenAllTutor)
                {
                    closeBtn.SetActive(true);
                }
                else
                {
                    closeBtn.SetActive(false);
                }
                nextBtn.SetActive(true);
                prevBtn.SetActive(true);
                pageText.gameObject.SetActive(true);
            }

            tutorTitleText.text = curTutorial.tutorTitleText.StringText;
            tutorDescText.text = curTutorial.tutorDescText.StringText;


            if (curTutorial.tutorShowcaseType == TutorialShowcaseType.Screenshot)
            {
                tutorScreenshotImage.gameObject.SetActive(true);
                tutorVideoRawImage.gameObject.SetActive(false);

                if (curTutorial.tutorScreenshot)
                {
                    tutorScreenshotImage.sprite = curTutorial.tutorScreenshot;
                }
                else
                {
                    // Cleared explicitly so a previous page's screenshot does not stay on an entry
                    // that has none.
                    tutorScreenshotImage.sprite = null;
                }
            }
            else
            {
                tutorScreenshotImage.gameObject.SetActive(false);
                tutorVideoRawImage.gameObject.SetActive(true);
                if (curTutorial.tutorVideo)
                {
                    videoPlayer.clip = curTutorial.tutorVideo;
                    videoPlayer.Play();
                }
            }

            // One-based display: curIndex 0 with maxIndex 2 gives "Pg. 1/3".
            pageText.text = $"Pg. {baseNextPrev.curIndex + 1}/{baseNextPrev.maxIndex + 1}";
        }

    }
}
