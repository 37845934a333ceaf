/*
 * Handles the rate button. It grants the gem reward only if the game has not been rated yet, opens
 * the store page, saves the rated flag and closes its pop-up.
 */
using UnityEngine;

namespace CyneTro
{
    public class CanvasRating5Star : MonoBehaviour
    {
        public string storePageLink = "https://play.google.com/store/apps/details?id=com.CyneTro.HantuvsDukun";

        public BaseItemData gemReward;

        public void Rate()
        {
            GameManager gameManager = GameManager.I;

            if(gameManager.hasRateGame == false)
                CurrencyManager.I.GetReward(gemReward, true, true);


            Application.OpenURL(storePageLink);
            // The flag is set after the reward check, so a later rating opens the store again
            // without paying the reward twice.
            gameManager.hasRateGame = true;

            ES3.Save<bool>(GameManager.I.HAS_RATE_GAME, gameManager.hasRateGame);

            GetComponent<PopUpUITag>().ClosePopUp();
        }
    }
}
