/*
 * Redeems a typed code against lists set in the inspector. The persisted list of redeemed codes is
 * checked first and rejects repeats. An active code grants its rewards, plays a sound, and is
 * added to the redeemed list, which is saved. A code in the expired list gets its own localized
 * popup, and any other input is reported as invalid.
 */
using System.Collections.Generic;
using UnityEngine;


namespace CyneTro
{
    [System.Serializable]
    public class RedeemCodeData
    {
        public string codeText;
        public BaseItemData[] rewardData;
    }

    public class CanvasRedeemCode : MonoBehaviour
    {
        public readonly string ALL_REDEEMED_CODE = "ALL_REDEEMED_CODE";

        public List<string> allRedeemedCode;

        public List<RedeemCodeData> activeCodes;
        public List<RedeemCodeData> expiredCodes;

        public List<string> AllRedeemedCodeSave
        {
            // If the key is not in the save yet, ES3 returns the current in-memory list as the
            // default.
            get => ES3.Load(ALL_REDEEMED_CODE, allRedeemedCode);
            set => ES3.Save(ALL_REDEEMED_CODE, value);
        }

        public string codeInput;

        public AudioClip successRedeemSfx;

        public StringTextLoc codeHasRedeemedText;
        public StringTextLoc codeExpiredText;
        public StringTextLoc codeInvalidText;

        private void OnEnable()
        {
            // The list is reloaded from the save on every enable, which replaces any unsaved
            // edits.
            allRedeemedCode = AllRedeemedCodeSave;
        }

        public void OnTypeCode(string input)
        {
            codeInput = input;
        }

        public void OnRedeemCode()
        {
            var uiManager = UIManager.I;

            // This check comes first, so a code that was already redeemed gets this message even
            // if it is still in activeCodes.
            if (allRedeemedCode.Contains(codeInput))
            {
                uiManager.PopupMessage(codeHasRedeemedText.StringText);
                return;
            }

            foreach (var redeemCode in activeCodes)
            {
                // Plain string equality, so matching is exact and case-sensitive. For example,
                // "abc" does not match "ABC".
                if (redeemCode.codeText == codeInput)
                {
                    CurrencyManager.I.GetReward(redeemCode.rewardData, true, true);
                    AudioManager.I.PlaySound(successRedeemSfx);
                    allRedeemedCode.Add(redeemCode.codeText);
                    // The whole list is written back through the setter right after each
                    // successful redemption.
                    AllRedeemedCodeSave = allRedeemedCode;
                    return;
                }
            }

            // Expired codes are checked only after active ones, so a code listed in both is
            // redeemed as active.
            foreach (var expiredCode in expiredCodes)
            {
                if (expiredCode.codeText == codeInput)
                {
                    uiManager.PopupMessage(codeExpiredText.StringText);
                    return;
                }
            }

            uiManager.PopupMessage(codeInvalidText.StringText);
        }
    }
}
