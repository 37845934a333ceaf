/*
 * Animates trailing dots after this TextMeshPro text while enabled, cycling through zero to three
 * dots every 0.25 seconds. It restores the original text on disable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using MEC;

namespace CyneTro
{
    [RequireComponent(typeof(TextMeshProUGUI))]
    public class LoadingTextUI : MonoBehaviour
    {
        private TextMeshProUGUI loadingText;

        private string text;
        private string defaultText;

        void Awake()
        {
            loadingText = GetComponent<TextMeshProUGUI>();
        }

        void OnEnable()
        {
            if (loadingText == null)
            {
                loadingText = GetComponent<TextMeshProUGUI>();
            }

            // The text as it reads at enable becomes the base for the dots and the value restored
            // on disable.
            text = loadingText.text;

            defaultText = text;

            // CancelWith ties the MEC coroutine to this GameObject, so the cycle is expected to
            // end along with it.
            Timing.RunCoroutine(LoadingTextCor().CancelWith(gameObject));
        }

        IEnumerator<float> LoadingTextCor()
        {
            loadingText.text = text;
            // Four 0.25 s steps make one full cycle of one second.
            yield return Timing.WaitForSeconds(.25f);
            loadingText.text = text + ".";
            yield return Timing.WaitForSeconds(.25f);
            loadingText.text = text + "..";
            yield return Timing.WaitForSeconds(.25f);
            loadingText.text = text + "...";
            yield return Timing.WaitForSeconds(.25f);

            // Rather than looping, each cycle starts a fresh coroutine bound to the same
            // GameObject, so the dots repeat for as long as it runs.
            Timing.RunCoroutine(LoadingTextCor().CancelWith(this.gameObject));
        }

        void OnDisable()
        {
            // Puts back the text captured at enable, so no dots remain while the object is
            // inactive.
            loadingText.text = defaultText;
        }
    }
}
