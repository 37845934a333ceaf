/*
 * Sets the fill of one UI image, or of every image in an array, to the ratio of a current value to
 * a maximum, optionally inverted. When a text component is assigned, it also writes both values as
 * whole numbers and raises an event after each text update.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

    public class BaseCanvasValueBar : MonoBehaviour
    {
        [Header("INFO")] public bool reverseFill = false;
        public bool useMultipleBar;

        [Header("COMPONENT")] public Image barImage;
        public Image[] barImages;
        public TextMeshProUGUI valueText;
        public UnityEvent onUpdateValueText;

        public void UpdateBar(long curVal, long maxVal)
        {
            // Long values are cast to float before the ratio is taken, so very large counts lose
            // precision.
            UpdateBar((float)curVal, (float)maxVal);
        }
        public void UpdateBar(float curVal, float maxVal)
        {
            void UpdateBarLogic(Image barImage)
            {
                if (reverseFill)
                {
                    // Example: curVal 30 and maxVal 120 give a ratio of 0.25, so a reversed bar
                    // shows 0.75.
                    barImage.fillAmount = 1f - curVal / maxVal;
                }
                else
                {
                    barImage.fillAmount = curVal / maxVal;
                }
            }

            if (useMultipleBar)
            {
                foreach (Image barImage in barImages)
                {
                    UpdateBarLogic(barImage);
                }
            }
            else
            {
                UpdateBarLogic(barImage);
            }

            //if there's text
            if (valueText)
            {
                //0 decimal
                valueText.text = string.Format("{0:0} / {1:0}", curVal, maxVal);
                onUpdateValueText?.Invoke();
            }
        }
    }
