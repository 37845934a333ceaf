using UnityEngine;
using UnityEngine.Video;

namespace CyneTro
{
    /// <summary>
    /// One tutorial page: title, description, and either a screenshot or a video.
    /// </summary>
    [System.Serializable]
    public class HowToPlayData
    {
        public StringTextLoc tutorTitleText;
        public StringTextLoc tutorDescText;
        public TutorialShowcaseType tutorShowcaseType;
        public Sprite tutorScreenshot;
        public VideoClip tutorVideo;
    }
}
