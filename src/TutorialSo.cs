/*
 * Tutorial asset tying a TutorialEnum value to an array of HowToPlayData.
 */
using UnityEngine;

namespace CyneTro
{
    [CreateAssetMenu(menuName = "Tutorial So")]
    public class TutorialSo : BaseSo
    {
        public TutorialEnum tutorialEnum;
        public HowToPlayData[] tutorialDatas;
    }
}
