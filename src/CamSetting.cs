using UnityEngine;
using UnityEngine.UI;


namespace CyneTro
{
    /// <summary>
    /// Shows the stored camera sensitivity on a slider and writes slider changes back to
    /// SettingManager.
    /// </summary>
    public class CamSetting : MonoBehaviour
    {
        public Slider camSensitivitySlider;

        void Start()
        {
            camSensitivitySlider.onValueChanged.AddListener(OnCamSensitivitySliderChange);
        }

        void OnEnable()
        {
            var settingManager = SettingManager.I;
            // The first OnEnable runs before Start, so this first assignment happens with no
            // listener attached. On later enables, Slider raises onValueChanged only if the value
            // really changes.
            camSensitivitySlider.value = settingManager.camSensitivityMultiplier;
        }

        public void OnCamSensitivitySliderChange(float value)
        {
            SettingManager.I.SetCamSensitivity(value);
        }
    }
}
