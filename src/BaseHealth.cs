/*
 * Tracks hit points, clamps them at zero and reports changes and death through UnityEvents,
 * playing FMOD hit and death sounds and a hit particle. Damage goes through OnTakeDamage, which
 * lowers CurHealth. The setter calls OnDead whenever the result is zero or less, then reports the
 * pair (current, max). The FMOD instances are created in Start and released in OnDestroy.
 */
using UnityEngine;
using UnityEngine.Events;
using FMODUnity;
using FMOD.Studio;

namespace CyneTro
{
    public class BaseHealth : MonoBehaviour
    {
        public float curHealth;
        public float maxHealth;
        public ParticleSystem hitVfxParticle;
        public GameObject hitVfx;
        public GameObject deathVfx;
        public Transform vfxPoint;
        public AudioClip[] deadSfxs;
        public UnityEvent onDead;
        public UnityEvent<float,float> onChangeHealthFltFlt;

        [Header("Event Reference")]
        public FMOD.Studio.EventInstance hitEventSfx;
        public FMOD.Studio.EventInstance deadEventSfx;
        public FMODUnity.EventReference hitEventSfxRef;
        public FMODUnity.EventReference deadEventSfxRef;

        public bool canTakeDmg = true;
        /// <summary>
        /// Every assignment rechecks for zero, so any non-positive value calls OnDead again. For
        /// example, at health 3, 10 damage sets -7, which is clamped to 0, runs OnDead and then
        /// sends (0, max). A later hit at 0 calls OnDead a second time.
        /// </summary>
        public float CurHealth
        {
            get
            {
                return curHealth;
            }
            set
            {
                curHealth = value;
                if(curHealth <= 0)
                {
                    curHealth = 0;
                    OnDead();
                }

                onChangeHealthFltFlt?.Invoke(curHealth,maxHealth);

            }
        }


        public void ResetHp()
        {
            // Goes through the setter, so listeners receive (maxHealth, maxHealth).
            CurHealth = maxHealth;
        }

        void Start()
        {
            ResetHp();

            hitEventSfx = FMODUnity.RuntimeManager.CreateInstance(hitEventSfxRef);
            deadEventSfx = FMODUnity.RuntimeManager.CreateInstance(deadEventSfxRef);
        }

        void OnDestroy()
        {
            // Released instances are freed once they finish playing.
            hitEventSfx.release();
            deadEventSfx.release();
        }

        public virtual void OnTakeDamage(float dmg)
        {
            // Health is lowered before the effects play, so on a killing hit the onDead listeners
            // run before the hit sound starts.
            CurHealth -= dmg;
            hitEventSfx.start();
            hitVfxParticle.Play();
        }

        public virtual void OnDead()
        {
            onDead?.Invoke();
            deadEventSfx.start();

        }

    }
}
