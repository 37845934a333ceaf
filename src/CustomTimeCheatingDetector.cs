/*
 * Forces one time-cheat check through the attached TimeCheatingDetector as soon as it is ready. An
 * Unknown result just destroys this object. A detected cheat or an error shows a message whose
 * confirmation quits the app. Any other result tells CustomTimeCheatingDetectorManager to load the
 * game. checkTriggered keeps Update from forcing more than one check, and the object destroys
 * itself once the result is handled.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.Detectors;
using static UnityEngine.UI.Button;

namespace CyneTro
{
    public class CustomTimeCheatingDetector : MonoBehaviour
    {
        TimeCheatingDetector tcd;
        bool checkTriggered = false;

        public StringTextLoc cheatTimeDetectedMsg;

        private void Awake()
        {
            tcd = GetComponent<TimeCheatingDetector>();
        }


        private void Start()
        {
            // Subscribes in Start, after Awake has fetched the detector component.
            tcd.CheatChecked += OnTimeCheatChecked;
        }

        // Update is called once per frame
        void Update()
        {
            if (!checkTriggered && tcd.IsReadyForForceCheck())
            {
                checkTriggered = true;
                tcd.ForceCheck();
            }
        }

        private void OnTimeCheatChecked(TimeCheatingDetector.CheckResult checkResult, TimeCheatingDetector.ErrorKind errorKind)
        {
            print("check result: " + checkResult);
            print("error result: " + errorKind);
            switch (checkResult)
            {
                case TimeCheatingDetector.CheckResult.Unknown:
                    // Returns right away so the destroy below is not reached a second time.
                    Destroy(this.gameObject);
                    return;
                case TimeCheatingDetector.CheckResult.CheatDetected:
                case TimeCheatingDetector.CheckResult.Error:
                    OnTimeCheatDetected();
                    break;
                default:
                    print("Player ga ngecheat, kasih main");
                    CustomTimeCheatingDetectorManager.Instance.InvokeActionLoadGame();
                    break;
            }




            print("Destroy diri sendiri si cheat checker");
            Destroy(this.gameObject);
        }

        public void OnTimeCheatDetected()
        {
            // Passed to the pop-up as its callback, so the app quits only after the player
            // confirms the message.
            void CloseGame()
            {
                print("Close the Game");
                Application.Quit();
            }


            UIManager.I.PopupMessage(cheatTimeDetectedMsg.StringText, CloseGame);



        }

    }
}
