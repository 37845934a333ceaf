// Stand-in for Unity Localization's Locale, LocaleIdentifier, LocalizedString and table references: a
// LocalizedString reads the string tables the host fills (LocalizationSettings.AddEntry) for the selected locale.
using System;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;

namespace UnityEngine.Localization
{
    public struct LocaleIdentifier
    {
        public string Code { get; }
        public LocaleIdentifier(string code) { Code = code ?? ""; }
        public override string ToString() => Code;
    }

    public class Locale : ScriptableObject
    {
        [SerializeField] string m_Code;
        [SerializeField] string m_LocaleName;
        public LocaleIdentifier Identifier => new LocaleIdentifier(m_Code);
        public string LocaleName { get => m_LocaleName; set => m_LocaleName = value ?? ""; }

        public static Locale CreateLocale(string code)
        {
            var l = CreateInstance<Locale>();
            l.m_Code = code;
            l.m_LocaleName = l.name = code;
            return l;
        }
        public override string ToString() => m_LocaleName + " (" + m_Code + ")";
    }

    [Serializable]
    public class LocalizedString
    {
        [SerializeField] TableReference m_TableReference;
        [SerializeField] TableEntryReference m_TableEntryReference;

        public LocalizedString() { }
        public LocalizedString(TableReference tableReference, TableEntryReference entryReference)
        {
            m_TableReference = tableReference;
            m_TableEntryReference = entryReference;
        }

        public TableReference TableReference { get => m_TableReference; set => m_TableReference = value; }
        public TableEntryReference TableEntryReference { get => m_TableEntryReference; set => m_TableEntryReference = value; }
        public bool IsEmpty => string.IsNullOrEmpty(m_TableReference.TableCollectionName) || string.IsNullOrEmpty(m_TableEntryReference.Key);

        public string GetLocalizedString() => LocalizationSettings.GetString(m_TableReference.TableCollectionName, m_TableEntryReference.Key);
        public override string ToString() => m_TableReference + "/" + m_TableEntryReference;
    }
}

namespace UnityEngine.Localization.Tables
{
    /// <summary>
    /// Holds only a collection name; Unity's TableReference can also refer to a table by Guid.
    /// </summary>
    public struct TableReference
    {
        [SerializeField] string m_TableCollectionName;
        public string TableCollectionName => m_TableCollectionName ?? "";
        public static implicit operator TableReference(string tableCollectionName) => new TableReference { m_TableCollectionName = tableCollectionName };
        public override string ToString() => TableCollectionName;
    }

    /// <summary>
    /// Holds only a string key; Unity's TableEntryReference can also refer to an entry by a numeric
    /// key id.
    /// </summary>
    public struct TableEntryReference
    {
        [SerializeField] string m_Key;
        public string Key => m_Key ?? "";
        public static implicit operator TableEntryReference(string key) => new TableEntryReference { m_Key = key };
        public override string ToString() => Key;
    }
}
