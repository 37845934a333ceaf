using UnityEngine;
using UnityEngine.Localization;

namespace CyneTro
{
    /// <summary>
    /// Resolves localized strings for the selected locale, falling back to plain text when no
    /// table entry is set.
    /// </summary>
    public class LocalizationManager : MonoBehaviour
    {
        public static LocalizationManager Instance;

        void Awake()
        {
            Instance = this;
        }

        public string GetLocString(LocalizedString localizedString, string fallback)
        {
            if (localizedString == null || localizedString.IsEmpty)
            {
                return fallback;
            }

            return localizedString.GetLocalizedString();
        }
    }
}
