/*
 * Holds a special-reward flag and the object shown for a broken streak; no behaviour.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyneTro
{
    //10 days streak To Get Item
    public class DailyLoginReward10DStreak : MonoBehaviour
    {
        public bool isSpecialReward = false;
        public GameObject brokenStreakGo;
    }
}
