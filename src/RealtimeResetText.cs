/*
 * Shows the time left until the next daily, weekly, monthly or yearly reset, after a localized
 * prefix. The countdown is recomputed on enable and whenever RealTimeManager raises
 * onRealGameTimeChanges.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace CyneTro
{
    public class RealtimeResetText : MonoBehaviour
    {
        public TextMeshProUGUI resetTimeRemainingText;
        public StringTextLoc defaultTextLoc;
        public RealTimeResetType realTimeResetType;

        /// <summary>
        /// Kept in a field so that OnDisable removes the exact delegate OnEnable added.
        /// </summary>
        private UnityAction onRealGameTimeChangesAction;

        void Awake()
        {
            // Replaces any text assigned in the inspector with this GameObject's own
            // TextMeshProUGUI.
            resetTimeRemainingText = GetComponent<TextMeshProUGUI>();
        }

        void OnEnable()
        {
            // Subscribe to the event
            onRealGameTimeChangesAction = () => UpdateResetCountdown(realTimeResetType);
            RealTimeManager.I.onRealGameTimeChanges.AddListener(onRealGameTimeChangesAction);
            // Optionally, update immediately to reflect the current state
            UpdateResetCountdown(realTimeResetType);
        }

        void OnDisable()
        {
            // Unsubscribe from the event to avoid memory leaks
            RealTimeManager.I.onRealGameTimeChanges.RemoveListener(onRealGameTimeChangesAction);
        }

        public void UpdateResetCountdown(RealTimeResetType resetType)
        {
            DateTime now = DateTime.Now;
            DateTime targetTime;

            switch (resetType)
            {
                case RealTimeResetType.DAILY:
                    // Midnight at the start of tomorrow.
                    targetTime = now.AddDays(1).Date;
                    break;
                case RealTimeResetType.WEEKLY:
                    // Counts the days to the next Sunday. On a Wednesday (3) this is (0 - 3 + 7) %
                    // 7 = 4; on a Sunday the 0 is bumped to 7, so the target is the following
                    // Sunday.
                    int daysUntilSunday = ((int)DayOfWeek.Sunday - (int)now.DayOfWeek + 7) % 7;
                    if (daysUntilSunday == 0)
                    {
                        daysUntilSunday = 7;
                    }
                    targetTime = now.AddDays(daysUntilSunday).Date;
                    break;
                case RealTimeResetType.MONTHLY:
                    // The first day of next month; for example, 31 January resets on 1 February.
                    targetTime = new DateTime(now.Year, now.Month, 1).AddMonths(1);
                    break;
                case RealTimeResetType.YEARLY:
                    targetTime = new DateTime(now.Year + 1, 1, 1);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(resetType), resetType, "Unsupported reset type.");
            }

            // Casting drops partial seconds.
            long resetTimeRemainingInSecond = (long)(targetTime - now).TotalSeconds;

            resetTimeRemainingText.text =
                defaultTextLoc.StringText + UtilityCode.GetTimeTextChar(resetTimeRemainingInSecond);
        }
    }
}
