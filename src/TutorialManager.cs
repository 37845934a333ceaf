/*
 * Keeps one instance that tracks which tutorials are done. Awake builds a TutorialData record for
 * each database entry and puts it both in a list and in a dictionary keyed by id. Both hold the
 * same objects, so a change made through the dictionary is what SaveGame writes. Start copies
 * saved completion flags onto the records whose ids match. A popup request for an unfinished
 * tutorial waits a delay through MEC, shows the popup, and at once marks the tutorial completed
 * and saves it.
 */
using System.Collections;
using System.Collections.Generic;
using MEC;
using UnityEngine;
using UnityEngine.Events;


namespace CyneTro
{
    [System.Serializable]
    public class TutorialData
    {
        public string tutorialId;
        public TutorialSo tutorialSo;
        public bool isCompleted;

        public TutorialData(string tutorialId, TutorialSo tutorialSo, bool isCompleted = false)
        {
            this.tutorialId = tutorialId;
            this.tutorialSo = tutorialSo;
            this.isCompleted = isCompleted;
        }

        public TutorialData()
        {
        }
    }

    public class TutorialManager : MonoBehaviour
    {
        public static TutorialManager I; //Singleton

        public readonly string ALL_TUTORIAL_DATA = "ALL_TUTORIAL_DATA";

        public Dictionary<string, TutorialData>
            allTutorialsDict = new Dictionary<string, TutorialData>(); //Duplikat allTutorials. InGame pake ini.

        public BaseDatabaseSo tutorialDataBase; //Bisa nanti ada begini, begitu
        public List<TutorialData> allTutorials; //Biar bisa di langsung di dic

        public bool isDoingTutorialCanvasAnim;
        public bool isDoingTutorial;
        public bool isDelayingTutorialPopup;

        public CanvasTutorialPopup canvasTutorialPopup;


        void Awake()
        {
            // Assigned without a check, so the most recent instance to wake becomes I.
            I = this; //Cek kl ada di map cek dan di awake load. Jgn copy di tiap bintang.            
            SetAllTutorial();
        }

        void Start()
        {
            LoadGame();
        }

        public void LoadGame()
        {
            // Saved ids missing from the database are skipped, and database tutorials missing from
            // the save stay incomplete.
            if (ES3.KeyExists(ALL_TUTORIAL_DATA))
            {
                var allTutorialLoad = ES3.Load<List<TutorialData>>(ALL_TUTORIAL_DATA);
                foreach (var tutorialData in allTutorialLoad)
                {
                    var tutorData = GetTutorialData(tutorialData.tutorialId);
                    if (tutorData != null)
                    {
                        tutorData.isCompleted = tutorialData.isCompleted;
                    }
                }
            }
        }

        public void SaveGame()
        {
            ES3.Save(ALL_TUTORIAL_DATA, allTutorials);
        }

        public UnityEvent GetEventForTutorial(TutorialEnum tutorEnum)
        {
            // With only a default case, every enum value returns null, so callers get no event to
            // listen to.
            switch (tutorEnum)
            {
                default:
                    return null;
            }      
        }

        public void SetAllTutorial() //When Awake. And update InGame lgsg.
        {
            // Both collections are cleared first, so a repeated call rebuilds them and drops
            // completion flags loaded earlier.
            allTutorials.Clear();
            allTutorialsDict.Clear();
            foreach (var tutorSo in tutorialDataBase.baseItemList.Values)
            {
                // Each database entry must be a TutorialSo, or the cast throws. A duplicate id
                // makes Dictionary.Add throw.
                var tutorData = new TutorialData(tutorSo.id, (TutorialSo)tutorSo);
                allTutorials.Add(tutorData);

                allTutorialsDict.Add(tutorSo.id, tutorData);
            }

            foreach (KeyValuePair<string, TutorialData> keyValuePair in allTutorialsDict)
            {
                print("dict 1 key " + keyValuePair.Key + " value " + keyValuePair.Value.tutorialId);
            }
        }

        public TutorialData GetTutorialData(TutorialSo tutorSo)
        {
            return GetTutorialData(tutorSo.id);
        }

        public TutorialData GetTutorialData(string id)
        {
            // Returns null for an unknown id, where the indexer would throw.
            if (allTutorialsDict.ContainsKey(id))
            {
                return allTutorialsDict[id];
            }

            return null;
        }

        #region TUTORIAL

        public void OpenTutorial(TutorialSo tutorSo)
        {
            var tutDat = GetTutorialData(tutorSo);

            // An unknown tutorial gives a null tutDat, so this line throws NullReferenceException.
            print("Open tutor " + tutDat.tutorialId);
            OpenTutorPopup(tutorSo);
        }


        public void FinishTutorial(TutorialSo tutorSo)
        {
            var tutDat = GetTutorialData(tutorSo);
            tutDat.isCompleted = true;

            SaveGame();
        }

        #endregion

        public void OpenTutorPopup(TutorialSo tutorSo, float delay = 0.4f)
        {
            // The indexer throws KeyNotFoundException for an id that is not in the dictionary.
            if (allTutorialsDict[tutorSo.id].isCompleted) //Di project ini, popup cuma dikali 1x di awal doang.
                return;

            // CancelWith ties the coroutine to this GameObject, so destroying it stops the pending
            // popup.
            Timing.RunCoroutine(OpenTutorPopupEnumerator(tutorSo, delay).CancelWith(this.gameObject));
        }

        IEnumerator<float> OpenTutorPopupEnumerator(TutorialSo tutorSo, float delay)
        {
            isDelayingTutorialPopup = true;
            yield return Timing.WaitForSeconds(delay);
            isDelayingTutorialPopup = false;
            canvasTutorialPopup.gameObject.SetActive(true);
            canvasTutorialPopup.Init(tutorSo);
            // Completion is recorded when the popup is shown, so each tutorial's popup appears at
            // most once, whatever the player does next.
            FinishTutorial(tutorSo);
        }
    }
}
