/*
 * Holds the user's settings for volumes, camera sensitivity, input type, language and graphics
 * quality, and applies them. Awake keeps the first instance across scene loads and destroys any
 * duplicate, then LoadSetting reads ES3 and applies the language and graphics settings. Language
 * and graphics save themselves whenever they change; volumes, sensitivity, the first-time flag and
 * the input type are only written when SaveSetting is called. The volume setters pass their values
 * on to exposed AudioMixer parameters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.Localization.Settings;
using UnityEngine.Rendering.Universal;

namespace CyneTro
{
    public class SettingManager : MonoBehaviour
    {
        public static SettingManager I;

        public readonly string LANGUAGE_SETTING = "LANGUAGE_SETTING";
        public readonly string SFX_VOLUME = "SFX_VOLUME";
        public readonly string MUSIC_VOLUME = "MUSIC_VOLUME";
        public readonly string CAM_SENSITIVITY = "CAM_SENSITIVITY";
        public readonly string MOBILE_CONTROL_INPUT_SETTING = "MOBILE_CONTROL_INPUT_SETTING";
        public readonly string GRAPHIC_SETTING = "GRAPHIC_SETTING";
        public readonly string HAS_SETTING_FIRST_TIME = "HAS_SETTING_FIRST_TIME";

        public bool hasSettingFirstTime;

        public InputType inputType;
        public UnityEvent<InputType> onChangeInputType;
        public float camSensitivityMultiplier;

        public float camRenderDistance = 50;
        public BaseSoList graphicSettingSoList;
        public GraphicSettingSo curGraphicSettingSo;
        public GraphicSettingType curGraphicSettingType;
        public bool usePostProcessing;
        public bool useShadow;
        public bool useFog;
        public int qualitySettingIndex;
        public UnityEvent<GraphicSettingType> onChangeGraphicQuality;

        public int curLanguageIndex;

        public float sfxVolume;
        public float musicVolume;
        public AudioMixer audioMixer;

        private void Awake()
        {
            // A duplicate returns before LoadSetting, so only the surviving instance loads and
            // applies the settings.
            if (I == null)
            {
                I = this;
                DontDestroyOnLoad(this.gameObject);
            }
            else
            {
                Destroy(this.gameObject);
                return;
            }
            LoadSetting();

        }
        void Start()
        {
        }
        public void SaveSetting()
        {
            ES3.Save(SFX_VOLUME, sfxVolume);
            ES3.Save(MUSIC_VOLUME, musicVolume);

            ES3.Save(CAM_SENSITIVITY, camSensitivityMultiplier);
            ES3.Save(HAS_SETTING_FIRST_TIME, hasSettingFirstTime);
            ES3.Save(MOBILE_CONTROL_INPUT_SETTING, inputType);
        }
        public void LoadSetting()
        {
            sfxVolume = ES3.Load(SFX_VOLUME, 0f);
            musicVolume = ES3.Load(MUSIC_VOLUME, 0f);
            curLanguageIndex = ES3.Load(LANGUAGE_SETTING, 0);
            camSensitivityMultiplier = ES3.Load(CAM_SENSITIVITY, 1f);
            hasSettingFirstTime = ES3.Load(HAS_SETTING_FIRST_TIME, false);
            // With no saved value, the current inspector value of inputType is kept.
            inputType = ES3.Load(MOBILE_CONTROL_INPUT_SETTING, inputType);
            curGraphicSettingType = ES3.Load(GRAPHIC_SETTING, GraphicSettingType.VERY_HI);

            // Applying the settings through these methods also saves the language and graphics
            // keys again.
            ChangeLanguage(curLanguageIndex);
            ChangeGraphicQuality(curGraphicSettingType);
        }

        public void ChangeLanguage(int languageIndex)
        {
            StartCoroutine(ChangeLanguageCo());
            IEnumerator ChangeLanguageCo()
            {
                // Set at once, before the yield, while the locale itself only changes after
                // localization has finished initializing.
                curLanguageIndex = languageIndex;
                yield return LocalizationSettings.InitializationOperation;
                // languageIndex must be a valid index into the available locales, or this line
                // throws.
                LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[languageIndex];
                ES3.Save(LANGUAGE_SETTING, languageIndex);
            }
        }

        public void ChangeGraphicQuality(GraphicSettingType graphicSettingType)
        {
            // Looks up the settings asset, copies its flags, sets the quality level, fog and
            // camera options, raises the event and then saves the type.
            curGraphicSettingType = graphicSettingType;
            curGraphicSettingSo = GetGraphicSettingSo(graphicSettingType);

            usePostProcessing = curGraphicSettingSo.usePostProcessing;
            useShadow = curGraphicSettingSo.useShadow;
            useFog = curGraphicSettingSo.useFog;
            qualitySettingIndex = curGraphicSettingSo.qualitySettingIndex;

            QualitySettings.SetQualityLevel(qualitySettingIndex);

            RenderSettings.fog = useFog;

            // MainCamera.I and its cam must already be set, even when this runs from Awake through
            // LoadSetting.
            MainCamera mc = MainCamera.I;
            // These switches live on the Universal Render Pipeline's per-camera data, not on the
            // Camera itself.
            mc.cam.GetUniversalAdditionalCameraData().renderShadows = useShadow;
            mc.cam.GetUniversalAdditionalCameraData().renderPostProcessing = usePostProcessing;

            onChangeGraphicQuality?.Invoke(graphicSettingType);
            ES3.Save(GRAPHIC_SETTING, graphicSettingType);
        }

        public void ChangeMobileInput(InputType inputType)
        {
            // Raises the change event but does not save; that waits for SaveSetting.
            this.inputType = inputType;
            onChangeInputType?.Invoke(inputType);
        }

        public void SetSfxVolume(float volume)
        {
            sfxVolume = volume;
            // The value goes unchanged to the exposed parameter "Master Volume", and
            // SetMusicVolume does the same with "Music Vol".
            audioMixer.SetFloat("Master Volume", sfxVolume);
        }

        public void SetMusicVolume(float volume)
        {
            musicVolume = volume;
            audioMixer.SetFloat("Music Vol", musicVolume);
        }

        public void SetCamSensitivity(float value)
        {
            camSensitivityMultiplier = value;
        }

        /// <summary>
        /// Returns the first asset whose type matches, or the first entry in the list when none
        /// matches; an empty list throws.
        /// </summary>
        public GraphicSettingSo GetGraphicSettingSo(GraphicSettingType graphicSettingType)
        {
            foreach (GraphicSettingSo gss in graphicSettingSoList.baseSos)
            {
                if (gss.graphicSettingType == graphicSettingType)
                {
                    return gss;
                }
            }
            return (GraphicSettingSo)graphicSettingSoList.baseSos[0];
        }
    }
}
