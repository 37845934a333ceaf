/*
 * Moves a transform back and forth forever between its start position minus offsetPos and plus
 * offsetPos, using unscaled time so it keeps moving while Time.timeScale is 0.
 */
using UnityEngine;
using DG.Tweening;
using MEC;
using UnityEngine.Events;
using TMPro;

namespace CyneTro
{
    public class AnimPingPongLoop : MonoBehaviour
    {
        public Vector3 offsetPos;

        public Transform transfromToMove;


        public float moveSpeed;
        void Start()
        {
            var from = transfromToMove.localPosition + offsetPos;
            // Shifts the start back by the offset so the tween covers twice offsetPos. For
            // example, a start of (0,0,0) with offset (0,10,0) moves between (0,-10,0) and
            // (0,10,0).
            transfromToMove.localPosition -= offsetPos;

            transfromToMove.DOLocalMove(from, moveSpeed).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
        }
    }
}
