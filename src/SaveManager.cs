/*
 * Acts as the central save and load trigger: SaveAll and LoadGame write and read no game data
 * themselves but invoke the onSave and onLoad listeners, which do. SaveAll also shows a saving
 * indicator and sets isSaving for half a second of real time. A save runs on pause and on quit,
 * and a load runs in Start when autoLoad is set. Other helpers delete ES3 keys or the whole file
 * and restore a BaseSo reference from a saved name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace CyneTro
{
    public class SaveManager : MonoBehaviour
    {
        public static SaveManager I;

        public readonly string FILE_PATH = "SaveFile";

        public bool autoLoad;
        public string decrypt = "test";
        public ES3Settings settings;
        public UnityEvent onSave;
        public UnityEvent onLoad;
        /// <summary>
        /// Stays true for the 0.5 second window in which the indicator is shown.
        /// </summary>
        public bool isSaving;

        private void Awake()
        {
            I = this;
        }
        void Start()
        {
            settings = new ES3Settings(ES3.EncryptionType.AES, "ENCRYPTION_PASSWORD_PLACEHOLDER");
            if (autoLoad) LoadGame();
        }

        private void OnApplicationQuit()
        {
            SaveAll();
        }

        public void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                SaveAll();
            }
        }

        public void SaveAll()
        {
            StartCoroutine(saveCo());
            IEnumerator saveCo()
            {
                UIManager.I.savingIndicatorUI.SetActive(true);
                isSaving = true;
                Debug.Log("SAVE EXCUTED");
                // StartCoroutine runs everything up to the first yield at once, so the listeners
                // have run by the time SaveAll returns.
                onSave.Invoke();
                yield return new WaitForSecondsRealtime(.5f);
                isSaving = false;
                UIManager.I.savingIndicatorUI.SetActive(false);
            }
        }

        public void LoadGame()
        {
            Debug.Log("LOAD EXCUTED");
            onLoad.Invoke();
        }

        public void DeleteSaveFile(string key)
        {
            ES3.DeleteKey(key);
            Debug.Log($"RESET {key} EXECUTED");
        }

        public void DeleteAllSaveFile()
        {
            // Deletes the default ES3 save file, not just a single key.
            ES3.DeleteFile();
            Debug.Log($"RESET DATA EXCUTED");
        }

        /// <summary>
        /// The key stores an item name; if the key is missing or the name is not in the database,
        /// the caller's reference is left as it was.
        /// </summary>
        public void SetLoadBaseSo(string keySave,ref BaseSo baseSo, BaseDatabaseSo databaseSo)
        {
            if (!ES3.KeyExists(keySave))
                return;
            var itemName = ES3.Load<string>(keySave);
            if (databaseSo.baseItemList.ContainsKey(itemName))
            {
                baseSo = databaseSo.baseItemList[itemName];
            }
        }
    }
}
