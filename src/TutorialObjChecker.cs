/*
 * Turns a tutorial object on after a short delay, but only if its tutorial is not completed yet.
 */
using System.Collections.Generic;
using MEC;
using UnityEngine;

namespace CyneTro
{
    public class TutorialObjChecker : MonoBehaviour
    {
        public TutorialObj tutorialObj;

        public void Start()
        {
            print("Check tutorial uda complete apa blm");
            Timing.RunCoroutine(WaitArea());
        }

        IEnumerator<float> WaitArea()
        {
            // The 0.1 s wait lets the check run after the Start methods, where TutorialManager
            // loads saved completion flags.
            yield return Timing.WaitForSeconds(0.1f);
            print("Check tutorial uda complete apa blm");
            // A completed tutorial's object is left in whatever state it already has.
            if (!TutorialManager.I.GetTutorialData(tutorialObj.tutorialSo).isCompleted)
            {
                tutorialObj.gameObject.SetActive(true);
            }
        }
    }
}
