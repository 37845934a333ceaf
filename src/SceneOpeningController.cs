/*
 * Raises onFinishVideoPlayer when the assigned VideoPlayer reaches the end of its content; the
 * handler is subscribed in Start.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Video;

namespace CyneTro
{
    public class SceneOpeningController : MonoBehaviour
    {
        public VideoPlayer videoPlayer;
        public UnityEvent onFinishVideoPlayer;

        private void Start()
        {
            // loopPointReached fires at the end of the clip, and again on each pass when the
            // player is looping.
            videoPlayer.loopPointReached += OnFinishVideoPlayer;
        }

        public void OnFinishVideoPlayer(VideoPlayer vp)
        {
            onFinishVideoPlayer?.Invoke();
        }
    }
}
