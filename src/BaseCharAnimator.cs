/*
 * Drives the first Animator found on this object or its children: it crossfades to "Attack" or
 * "Idle" over 0.1 and toggles the "Attack Loop" bool.
 */
using UnityEngine;

namespace CyneTro
{
    public class BaseCharAnimator : MonoBehaviour
    {
        Animator animator;

        void Awake()
        {
            // The Animator is cached once in Awake, so the other methods depend on Awake having
            // run.
            animator = GetComponentInChildren<Animator>();
        }

        public void SetAttackLoopBool(bool enable)
        {
            animator.SetBool("Attack Loop", enable);
        }

        public void ChangeToAttackAnim()
        {
            animator.CrossFade("Attack", .1f);
        }

        public void ChangeToIdleAnim()
        {
            animator.CrossFade("Idle", .1f);

        }
    }
}
