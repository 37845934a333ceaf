using UnityEngine;
using UnityEngine.Events;

namespace CyneTro
{
    /// <summary>
    /// A scene object tied to one tutorial; it removes itself once that tutorial is completed.
    /// </summary>
    public class TutorialObj : MonoBehaviour
    {
        public TutorialSo tutorialSo;

        public UnityAction
            onFinishTutorialAction; //Valuenya di IninitPopup. Sedang eventnya ada di bawah. biar otomatis

        public UnityEvent onFinishTutorial; //Harus di initpopup.

        public void RegisterOnFinishTutorialAction(UnityAction action)
        {
            this.onFinishTutorialAction = action;
        }

        void Start()
        {
            UnityEvent unityEvent = TutorialManager.I.GetEventForTutorial(tutorialSo.tutorialEnum);

            if (unityEvent != null)
            {
                unityEvent.AddListener(OnFinishTutorial);
            }
        }

        private void OnEnable()
        {
            // Runs on every enable, so a completed tutorial's object never stays active.
            // TutorialManager.I must already exist.
            if (TutorialManager.I.GetTutorialData(tutorialSo).isCompleted)
            {
                Destroy(this.gameObject);
            }
        }

        /// <summary>
        /// Completion is saved before the listeners run, and this object is destroyed last.
        /// </summary>
        public void OnFinishTutorial() //OnFinishTutorial di panggil lewat UI. Lewat script mana. Script tersebut dpt bool / reference dari ini.
        {
            print("OnFiniishTUtorial");
            TutorialManager.I.FinishTutorial(tutorialSo);
            onFinishTutorial?.Invoke();
            onFinishTutorialAction?.Invoke(); //Belom ada value doang.
            Destroy(this.gameObject);
        }
    }
}
