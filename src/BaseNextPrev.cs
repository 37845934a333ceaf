using UnityEngine;

namespace CyneTro
{
    /// <summary>
    /// Page index for the tutorial popup. maxIndex is the last valid index; Next and Prev are
    /// joined to the buttons and report the clamped index to the popup on the same object.
    /// </summary>
    public class BaseNextPrev : MonoBehaviour
    {
        public int curIndex;
        public int maxIndex;

        public CanvasTutorialPopup canvasTutorialPopup;

        void Awake()
        {
            if (!canvasTutorialPopup)
            {
                canvasTutorialPopup = GetComponent<CanvasTutorialPopup>();
            }
        }

        /// <summary>
        /// count is the number of pages, e.g. 5 pages give maxIndex 4.
        /// </summary>
        public void SetMaxVal(int count)
        {
            maxIndex = count - 1;
        }

        public void Next()
        {
            if (curIndex < maxIndex)
            {
                curIndex++;
            }
            OnChangeIndex();
        }

        public void Prev()
        {
            if (curIndex > 0)
            {
                curIndex--;
            }
            OnChangeIndex();
        }

        void OnChangeIndex()
        {
            if (canvasTutorialPopup)
            {
                canvasTutorialPopup.OnChangePage(curIndex);
            }
        }
    }
}
