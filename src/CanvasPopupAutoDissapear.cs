using System.Collections;
using UnityEngine;
using TMPro;

namespace CyneTro
{
    /// <summary>
    /// Short message that hides itself duration seconds after it is shown. Showing it again
    /// restarts the timer, since disabling stops the running coroutine.
    /// </summary>
    public class CanvasPopupAutoDissapear : MonoBehaviour
    {
        public TextMeshProUGUI text;
        public float duration = 1.5f;

        void OnEnable()
        {
            StartCoroutine(HideAfterDelay());
        }

        IEnumerator HideAfterDelay()
        {
            // Real time, so the popup still hides while a lock canvas has paused the game.
            yield return new WaitForSecondsRealtime(duration);
            gameObject.SetActive(false);
        }
    }
}
