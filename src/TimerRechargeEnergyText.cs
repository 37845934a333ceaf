/*
 * Shows the energy recharge countdown and hides it while energy is full. It subscribes to
 * EnergyManager events in Start and unsubscribes in OnDestroy, so it keeps listening while
 * disabled, and OnEnable refreshes the text and visibility at once.
 */
using TMPro;
using UnityEngine;

namespace CyneTro
{
    public class TimerRechargeEnergyText : MonoBehaviour
    {
        public TextMeshProUGUI timerText;
        public GameObject timerTextGo;

        private void Start()
        {
            // Attach events
            EnergyManager.I.onRechargeTimeChangesLongLong.AddListener(UpdateTimerText);
            EnergyManager.I.onMaxEnergy.AddListener(OnMaxEnergy);
            EnergyManager.I.onNotMaxEnergy.AddListener(OnNotMaxEnergy);
        }

        private void OnDestroy()
        {
            // Detach events
            EnergyManager.I.onRechargeTimeChangesLongLong.RemoveListener(UpdateTimerText);
            EnergyManager.I.onMaxEnergy.RemoveListener(OnMaxEnergy);
            EnergyManager.I.onNotMaxEnergy.RemoveListener(OnNotMaxEnergy);
        }

        private void OnMaxEnergy()
        {
            // Hides the whole timer object, not just the text.
            timerTextGo.SetActive(false);
        }

        private void OnNotMaxEnergy()
        {
            timerTextGo.SetActive(true);
        }

        private void OnEnable()
        {
            // Unity calls OnEnable before Start, so this first refresh reads EnergyManager
            // directly instead of waiting for an event.
            UpdateTimerText(EnergyManager.I.RechargeTime, EnergyManager.I.RechargeTimeNeeded());

            if (EnergyManager.I.ReachedEnergyMax())
            {
                OnMaxEnergy();
            }
            else
            {
                OnNotMaxEnergy();
            }
        }

        private void UpdateTimerText(long curTime, long timeNeeded)
        {
            // Shows the remaining time; for example, timeNeeded 300 and curTime 120 format 180.
            timerText.text = UtilityCode.GetTimeTextMS(timeNeeded - curTime);
        }

        private void UpdateTimerText()
        {
            long curTime = EnergyManager.I.RechargeTime;
            long timeNeeded = EnergyManager.I.RechargeTimeNeeded();
            timerText.text = UtilityCode.GetTimeTextMS(timeNeeded - curTime);
        }
    }
}
