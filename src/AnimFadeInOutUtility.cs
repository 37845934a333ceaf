/*
 * Fades a CanvasGroup in or out with DOTween, and can fade in on its own each time the object is
 * enabled. Each fade snaps alpha to its start value, turns off raycasts and interactivity, kills
 * any running tween on the group, then runs a linear tween on unscaled time. Only a completed
 * fade-in turns input back on. A callback passed as an argument runs before the matching
 * UnityEvent field. The cross-fade methods chain one fade into the other from its completion
 * callback, with a realtime delay coroutine between them.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace CyneTro
{
    public class AnimFadeInOutUtility : MonoBehaviour
    {
        public UnityEvent onEnable;
        public UnityEvent onFinishFadeIn;
        public UnityEvent onFinishFadeOut;

        public bool doFadeInOnEnable = true;
        public float fadeDuration = 0.5f;

        public CanvasGroup canvasGroup;

        void Awake()
        {
            // A group set in the inspector is kept. Otherwise one is looked up on this object, and
            // if none is found every fade method returns at once.
            if (!canvasGroup)
            {
                canvasGroup = GetComponent<CanvasGroup>();
            }
        }

        void OnEnable()
        {
            // This event fires even when doFadeInOnEnable is off.
            onEnable?.Invoke();
            if (!doFadeInOnEnable)
                return;

            DoFadeIn(fadeDuration);
        }


        /// <summary>
        /// Passes no callback, so only the onFinishFadeOut event fires when the fade ends.
        /// </summary>
        public void DoFadeOut(float floatDuration = 0.5f)
        {
            DoFadeOut(floatDuration, null);
        }

        public void DoFadeIn(float floatDuration = 0.5f)
        {
            DoFadeIn(floatDuration, null);
        }

        public void DoFadeOut(float floatDuration = 0.5f, UnityAction onFinishFadeOut = null)
        {
            if (!canvasGroup) return; //Cek pke utk jaga".

            // Alpha jumps to 1 first, so a fade-out always starts from fully visible, even if a
            // fade-in was halfway through.
            canvasGroup.alpha = 1;
            canvasGroup.blocksRaycasts = false;
            canvasGroup.interactable = false;
            // A running fade on this group is killed, so only the newest fade drives alpha and
            // completes.
            canvasGroup.DOKill();
            // SetUpdate(true) makes the tween use unscaled time, so fades still run while
            // Time.timeScale is 0.
            canvasGroup.DOFade(0, floatDuration).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() =>
            {
                onFinishFadeOut?.Invoke();
                this.onFinishFadeOut?.Invoke();
            });
        }

        public void DoFadeIn(float floatDuration = 0.5f, UnityAction onFinishFadeIn = null)
        {
            if (!canvasGroup) return; //Cek pke utk jaga".

            canvasGroup.alpha = 0; //opacity             			            				
            canvasGroup.blocksRaycasts = false;
            canvasGroup.interactable = false;
            canvasGroup.DOKill();
            canvasGroup.DOFade(1, floatDuration).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() =>
            {
                // Input comes back only here, once the tween has completed.
                canvasGroup.blocksRaycasts = true;
                canvasGroup.interactable = true;
                onFinishFadeIn?.Invoke();
                this.onFinishFadeIn?.Invoke();
            });
        }


        public void DoCrossFade(float fadeInDur = 0.5f, UnityAction onFinishFadeIn = null, float delayDur = 0,
            float fadeOutDur = 0.5f, UnityAction onFinishFadeOut = null)
        {
            print("do fade in");
            // StartCoroutine needs this component to be active when the fade-in completes. The
            // coroutine runs up to its first yield at once, so the onFinishFadeIn argument fires
            // before the onFinishFadeIn event field.
            DoFadeIn(fadeInDur, () => //Tweennya canvasGroup.DoFade pada IN
            {
                StartCoroutine(Enumerator());
            });

            IEnumerator Enumerator()
            {
                onFinishFadeIn?.Invoke();
                yield return new WaitForSecondsRealtime(delayDur);
                // The fade-out snaps alpha back to 1 and kills nothing still running, since the
                // fade-in has already completed.
                DoFadeOut(fadeOutDur, onFinishFadeOut);
            }
        }

        public void DoCrossFadeReverse(float fadeOutDur = 0.5f, UnityAction onFinishFadeOut = null, float delayDur = 0,
            float fadeInDur = 0.5f, UnityAction onFinishFadeIn = null)
        {
            print("do fade out");
            // This mirrors DoCrossFade, with the fade-out first and the fade-in after the delay.
            DoFadeOut(fadeOutDur, () => //Tweennya canvasGroup.DoFade pada OUT
            {
                StartCoroutine(Enumerator());
            });

            IEnumerator Enumerator()
            {
                onFinishFadeOut?.Invoke();
                yield return new WaitForSecondsRealtime(delayDur);
                DoFadeIn(fadeInDur, onFinishFadeIn);
            }
        }
    }
}
