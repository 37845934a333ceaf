/*
 * Sets the global time scale to 1, 2 or 3 from a GameSpeedType, shows it as "x1", "x2" or "x3",
 * and saves the choice with ES3 under CUR_GAME_SPEED. Start restores the saved speed, defaulting
 * to SPEED1. A speed button closes the list before it changes the speed. The most recently
 * awakened instance is reachable through the static I.
 */
using UnityEngine;
using TMPro;

namespace CyneTro
{
    public class CanvasGameSpeed : MonoBehaviour
    {
        public static CanvasGameSpeed I;
        public GameObject canvasGameSpeedBtnList;
        /// <summary>
        /// ES3 key for the saved speed. If it changes, earlier saves are no longer found and Start
        /// falls back to SPEED1.
        /// </summary>
        public readonly string CUR_GAME_SPEED = "CUR_GAME_SPEED";
        public GameSpeedType curGameSpeedType;
        public TextMeshProUGUI curSpeedText;

        void Awake()
        {
            I = this;
        }


        void Start()
        {
            OnChangeGameSpeed(ES3.Load<GameSpeedType>(CUR_GAME_SPEED, GameSpeedType.SPEED1));
        }
        public void OnClickCanvasGameSpeedBtnList()
        {
            canvasGameSpeedBtnList.SetActive(!canvasGameSpeedBtnList.activeInHierarchy);
        }

        public void OnOpenGameSpeedBtnList(bool enable)
        {
            canvasGameSpeedBtnList.SetActive(enable);
        }

        public void OnClickGameSpeedBtn(GameSpeedType gameSpeedType)
        {
            OnOpenGameSpeedBtnList(false);
            OnChangeGameSpeed(gameSpeedType);
        }

        public void OnChangeGameSpeed(GameSpeedType gameSpeedType)
        {
            // Any enum value not listed keeps the default, so it gives timeScale 1 and the text
            // "x1".
            int result = 1;
            curGameSpeedType = gameSpeedType;
            switch (gameSpeedType)
            {
                case GameSpeedType.SPEED1:
                    result = 1;
                    break;
                case GameSpeedType.SPEED2:
                    result = 2;
                    break;
                case GameSpeedType.SPEED3:
                    result = 3;
                    break;
            }

            // timeScale scales Time.deltaTime for the whole game, so cooldowns counted with
            // deltaTime, such as those in GameplayManager, run 2 or 3 times faster.
            Time.timeScale = result;
            curSpeedText.text = $"x{result}";
            ES3.Save<GameSpeedType>(CUR_GAME_SPEED, gameSpeedType);
        }
    }
}
