// Stand-in for Anti-Cheat Toolkit's TimeCheatingDetector: started on Start (autoStart); ForceCheck compares this
// device's clock with the "online" clock, which cannot be reached here and so comes from OnlineTimeOverride (default:
// this machine's clock). The result arrives after the online request's round trip (RequestSeconds of real time) through CheatChecked: CheatDetected when the clocks differ
// by more than realCheatThreshold minutes, else CheckPassed; the host may force Error or Unknown.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.Detectors
{
    public class TimeCheatingDetector : MonoBehaviour
    {
        public enum CheckResult { Unknown, CheckPassed, CheatDetected, Error }
        public enum ErrorKind { NoError, OnlineTimeError, NotStarted, AlreadyCheckingForCheat, Unknown }

        /// <summary>Host API: the online clock (UTC); null means this machine's clock.</summary>
        public static DateTime? OnlineTimeOverride;
        /// <summary>Host API: when set, checks end in Error with this kind (e.g. OnlineTimeError: no connection).</summary>
        public static ErrorKind? ForcedError;
        /// <summary>Host API: when true, checks end without a conclusion (Unknown).</summary>
        public static bool ForceUnknown;
        /// <summary>How long the online time request takes, in real seconds.</summary>
        public static float RequestSeconds = 1f;

        static TimeCheatingDetector() { Host.OnReset += () => { OnlineTimeOverride = null; ForcedError = null; ForceUnknown = false; }; }

        public bool autoStart = true;
        [Tooltip("Minutes the device clock may differ from the online clock before it counts as cheating.")]
        public int realCheatThreshold = 60;

        public event Action<CheckResult, ErrorKind> CheatChecked;
        public bool IsStarted { get; private set; }
        public bool IsCheckingForCheat { get; private set; }
        public CheckResult LastResult { get; private set; }
        public ErrorKind LastError { get; private set; }
        float requestTime;

        void Start() { if (autoStart) StartDetection(); }
        void OnDestroy() { IsStarted = IsCheckingForCheat = false; }

        public void StartDetection() => IsStarted = true;
        public void StopDetection() { IsStarted = false; IsCheckingForCheat = false; }

        public bool IsReadyForForceCheck() => IsStarted && !IsCheckingForCheat && isActiveAndEnabled;

        public bool ForceCheck()
        {
            if (!IsStarted) { Debug.LogError("TimeCheatingDetector: ForceCheck needs a started detector."); LastError = ErrorKind.NotStarted; return false; }
            if (IsCheckingForCheat) { LastError = ErrorKind.AlreadyCheckingForCheat; return false; }
            IsCheckingForCheat = true;
            requestTime = Time.unscaledTime;
            return true;
        }

        // The online request answers after its round trip.
        void Update()
        {
            if (!IsCheckingForCheat || Time.unscaledTime - requestTime < RequestSeconds) return;
            IsCheckingForCheat = false;
            var result = CheckResult.CheckPassed;
            var error = ErrorKind.NoError;
            if (ForcedError.HasValue) { result = CheckResult.Error; error = ForcedError.Value; }
            else if (ForceUnknown) result = CheckResult.Unknown;
            else
            {
                var online = OnlineTimeOverride ?? DateTime.UtcNow;
                double minutes = Math.Abs((DateTime.UtcNow - (online.Kind == DateTimeKind.Local ? online.ToUniversalTime() : online)).TotalMinutes);
                if (minutes > realCheatThreshold) result = CheckResult.CheatDetected;
            }
            LastResult = result;
            LastError = error;
            CheatChecked?.Invoke(result, error);
        }
    }
}
