// Stand-in for Unity Localization's LocalizationSettings: locales and string tables filled by the host, the selected
// locale (the first added until one is chosen) and an InitializationOperation that completes on the frame loop.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.Localization.Settings
{
    public class LocalesProvider
    {
        public List<Locale> Locales { get; } = new List<Locale>();
        public Locale GetLocale(string code) => Locales.FirstOrDefault(l => l.Identifier.Code == code);
    }

    public static class LocalizationSettings
    {
        static readonly LocalesProvider locales = new LocalesProvider();
        static readonly Dictionary<(string locale, string table), Dictionary<string, string>> tables = new Dictionary<(string, string), Dictionary<string, string>>();
        static Locale selected;
        static bool initStarted, initDone;

        static LocalizationSettings()
        {
            Host.OnFrame += () => { if (initStarted) initDone = true; };
            Host.OnReset += () => { locales.Locales.Clear(); tables.Clear(); selected = null; initStarted = initDone = false; };
        }

        public static LocalesProvider AvailableLocales => locales;

        /// <summary>Starts initialisation on first use; it completes at the end of the frame.</summary>
        public static AsyncOperationHandle InitializationOperation
        {
            get { initStarted = true; return new AsyncOperationHandle(() => initDone); }
        }

        public static Locale SelectedLocale
        {
            get => selected ?? (selected = locales.Locales.FirstOrDefault());
            set => selected = value;
        }

        /// <summary>Host API: adds an available locale (the first one added is the project's default).</summary>
        public static Locale AddLocale(string code, string localeName)
        {
            var l = Locale.CreateLocale(code);
            l.LocaleName = localeName;
            l.name = localeName + " (" + code + ")";
            locales.Locales.Add(l);
            return l;
        }

        /// <summary>Host API: one entry of a string table for a locale.</summary>
        public static void AddEntry(string localeCode, string table, string key, string value)
        {
            if (!tables.TryGetValue((localeCode, table), out var t)) tables[(localeCode, table)] = t = new Dictionary<string, string>();
            t[key] = value;
        }

        internal static string GetString(string table, string key)
        {
            initStarted = initDone = true; // a synchronous lookup waits for initialisation, as in Unity
            var code = SelectedLocale?.Identifier.Code;
            if (code != null && tables.TryGetValue((code, table), out var t) && t.TryGetValue(key, out var v)) return v;
            return "No translation found for '" + key + "' in " + table;
        }
    }
}
