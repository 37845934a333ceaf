/*
 * Declares an empty component with no members or behaviour.
 */
using UnityEngine;
using DG.Tweening;
using MEC;
using UnityEngine.Events;

namespace CyneTro
{
    public class AnimationEvent : MonoBehaviour
    {
    }
}
