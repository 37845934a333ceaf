/*
 * Declares no members of its own, so it behaves exactly as BaseItemUI.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyneTro
{
    public class RewardItemCardUI : BaseItemUI
    {

    }
}
