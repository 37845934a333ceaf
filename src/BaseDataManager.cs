/*
 * Keeps a persisted list of owned items, each held as an id plus a reference to its item asset.
 * LoadGame reads the list from ES3 storage, and LoadSo then relinks each entry's asset from the
 * database by id, so LoadSo must run after LoadGame. GetNewItem adds an entry only when no entry
 * with the same id exists yet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CyneTro
{
    [Serializable]
    public class BaseData
    {
        public BaseItemSo baseItemSo;
        public string id;

        /// <summary>
        /// Parameterless constructor used for deserialization; baseItemSo is relinked afterwards by
        /// LoadSo.
        /// </summary>
        public BaseData()
        {
        }

        public BaseData(BaseItemSo baseItemSo)
        {
            this.baseItemSo = baseItemSo;
            id = baseItemSo.id;
        }
    }

    public class BaseDataManager : MonoBehaviour
    {
        public static BaseDataManager Instance;
        public List<BaseData> baseData;

        public string KEY_SAVE;

        protected virtual void Awake()
        {
            // Each Awake overwrites Instance, so the most recently woken manager wins.
            Instance = this;
        }

        public virtual void LoadGame()
        {
            // When no key is saved, the list set in the inspector stays as it is.
            if (ES3.KeyExists(KEY_SAVE))
            {
                baseData = ES3.Load<List<BaseData>>(KEY_SAVE);
            }
        }

        public virtual void LoadSo()
        {
            var itemSoDict = SingletonDatabase.Instance.databaseSo.baseItemList;
            foreach (var item in baseData)
            {
                // A failed lookup is printed and the loop moves on, leaving that entry's asset
                // reference unchanged.
                try
                {
                    item.baseItemSo = (BaseItemSo)itemSoDict[item.id];
                }
                catch (Exception e)
                {
                    print(e);
                }
            }
        }

        public virtual bool AlreadyHaveItem(BaseItemSo baseSo)
        {
            return GetItemData(baseSo) != null;
        }

        /// <summary>
        /// Passing save as false lets a caller add several items and then save once.
        /// </summary>
        public virtual void GetNewItem(BaseItemSo baseSo, bool save = true)
        {
            if (AlreadyHaveItem(baseSo))
            {
                return;
            }

            print("Lu Dapet Item baru");
            var baseData = new BaseData(baseSo);
            this.baseData.Add(baseData);
            if (save)
            {
                SaveManager.I.SaveAll();
            }
        }

        public virtual BaseData GetItemData(BaseItemSo baseSo)
        {
            // Linear scan by id; the first match is returned, and null comes back when nothing
            // matches.
            foreach (var item in baseData)
            {
                if (item.id == baseSo.id)
                {
                    return item;
                }
            }

            return null;
        }
    }
}
