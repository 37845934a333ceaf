/*
 * Hides a pre-registration reward button once it is claimed: a click sets GameManager's
 * HasClaimedPreRegist flag and hides the button, and every later enable hides it again at once.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CyneTro
{
    public class ButtonPreRegist : BaseButton
    {
        protected override void OnEnable()
        {
            base.OnEnable();

            if (GameManager.I.HasClaimedPreRegist)
                gameObject.SetActive(false);
        }
        public override void OnClick()
        {
            base.OnClick();

            SetHasClaimPreRegist();
            gameObject.SetActive(false);
        }

        public void SetHasClaimPreRegist()
        {
            GameManager.I.HasClaimedPreRegist = true;
        }

    }
}
