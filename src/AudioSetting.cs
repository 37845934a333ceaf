/*
 * Connects the volume sliders to SettingManager. On enable it reads the stored volumes, shows each
 * mute marker when its value is at or below minVolume, and passes the values out through events.
 * The slider callbacks update the marker and store the new value.
 */
using UnityEngine;
using UnityEngine.Events;


namespace CyneTro
{
    public class AudioSetting : MonoBehaviour
    {
        public UnityEvent<float> onLoadSfxVol;
        public UnityEvent<float> onLoadMusicVol;

        public GameObject sfxMuteGo;
        public GameObject musicMuteGo;

        /// <summary>
        /// This is the mute threshold, compared with &lt;=. With the default, -80 shows the marker
        /// and -79.9 hides it.
        /// </summary>
        public float minVolume = -80f;

        void OnEnable()
        {
            var settingManager = SettingManager.I;

            var sfxVol = settingManager.sfxVolume;
            var musicVol = settingManager.musicVolume;

            sfxMuteGo.SetActive(sfxVol <= minVolume);
            musicMuteGo.SetActive(musicVol <= minVolume);
            
            onLoadSfxVol?.Invoke(settingManager.sfxVolume);
            onLoadMusicVol?.Invoke(settingManager.musicVolume);
        }

        public void OnSfxVolSliderChange(float value)
        {
            sfxMuteGo.SetActive(value <= minVolume);
            SettingManager.I.SetSfxVolume(value);
        }

        public void OnMusicVolSliderChange(float value)
        {
            musicMuteGo.SetActive(value <= minVolume);
            SettingManager.I.SetMusicVolume(value);
        }
    }
}
