/*
 * A button that toggles canvasSpeedMultiplier on or off after the base click handling.
 */
using UnityEngine;

namespace CyneTro
{
    public class SpeedMultiplierButton : BaseButton
    {
        public GameObject canvasSpeedMultiplier;

        public override void OnClick()
        {
            base.OnClick();

            // activeInHierarchy is false while a parent is inactive, so in that case the toggle
            // sets the canvas active.
            canvasSpeedMultiplier.SetActive(!canvasSpeedMultiplier.activeInHierarchy);
        }
    }
}
