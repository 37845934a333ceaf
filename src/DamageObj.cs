/*
 * On trigger contact with a collider whose tag is in targetTags, deals dmg to that object's
 * BaseHealth and reports the hit through onHitTarget.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace CyneTro
{
    public class DamageObj : MonoBehaviour
    {
        public float dmg = 10;
        public UnityEvent<BaseHealth> onHitTarget;
        public string[] targetTags;

        void OnTriggerEnter(Collider other)
        {
            if (targetTags.Contains(other.tag))
            {
                BaseHealth health;
                // Looks only on the collider's own GameObject, not on its parents.
                health = other.GetComponent<BaseHealth>();



                health.OnTakeDamage(dmg);
                onHitTarget?.Invoke(health);
            }
        }
    }
}
