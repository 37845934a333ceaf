using UnityEngine;
using UnityEngine.Events;


namespace CyneTro
{
    /// <summary>
    /// Reports the current language index through onFinishLoad each time the object is enabled, and
    /// sends language changes on to SettingManager.
    /// </summary>
    public class LanguageSetting : MonoBehaviour
    {
        public UnityEvent<int> onFinishLoad;

        void OnEnable()
        {
            Load();
        }

        public void ChangeLanguage(int languageIndex)
        {
            SettingManager.I.ChangeLanguage(languageIndex);
        }

        public void Load()
        {
            onFinishLoad?.Invoke(SettingManager.I.curLanguageIndex);
        }
    }
}
