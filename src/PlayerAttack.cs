/*
 * Performs the player's attack whenever GameplayManager raises onAttack. It finds enemies inside a
 * sphere at hitboxPoint, damages one of them, shows a short-lived hitbox preview, plays the attack
 * animation and starts the FMOD event. The listener and the FMOD instance are set up in Start,
 * then removed and released in OnDestroy.
 */
using System;
using System.Collections.Generic;
using FMOD.Studio; // Para trabajar con FMOD Studio
using FMODUnity; // Para referencias de FMOD en Unity
using UnityEngine;
using Debug = UnityEngine.Debug;
using Random = System.Random;

namespace CyneTro
{
    public class PlayerAttack : MonoBehaviour
    {
        public GameObject previewHitBoxPrefab;
        public Transform hitboxPoint;
        public float radius;
        public LayerMask enemyMask;
        public Animator anim;

        [Header("Audio Settings")]
        [Tooltip("Drag and drop your slash sound effects here")]
        public List<AudioClip> slashSounds = new List<AudioClip>();

        public AudioSource audioSource;

        public EventInstance musicInstance;

        public EventReference currentEvent;

        private Random random = new Random();

        private void Awake()
        {
            anim = GetComponentInChildren<Animator>();
        }

        // Start is called before the first frame update
        void Start()
        {
           GameplayManager.I.onAttack.AddListener(OnAttack);
            
           // One instance is created here and restarted on every attack, rather than created per
           // hit.
           musicInstance = RuntimeManager.CreateInstance(currentEvent);
        }

        /// <summary>
        /// Pairs with Start so that a destroyed player stops receiving attacks and frees the FMOD
        /// instance.
        /// </summary>
        private void OnDestroy()
        {
            GameplayManager.I.onAttack.RemoveListener(OnAttack);
            musicInstance.release();
        }

        public void OnAttack()
        {
            //detect all enemy in range
            Collider[] target = Physics.OverlapSphere(hitboxPoint.position, radius, enemyMask);
            
            foreach (Collider enemyHit in target)
            {
                print("Player hit " + enemyHit.name);

            }

            //deal damage to the first enemy found
            if (target.Length>0)
            {
                print("Player damage " + target[0].name);
                // Only the first collider returned is hit. It must carry a BaseHealth, or
                // GetComponent yields null.
                target[0].GetComponent<BaseHealth>().OnTakeDamage(GameplayManager.I.Dmg());
            }

            // The preview object is destroyed 0.3 seconds after it spawns.
            Destroy(Instantiate(previewHitBoxPrefab, hitboxPoint.gameObject.transform.position, Quaternion.identity), 0.3f);

            // The Animator is optional; without one the attack still deals damage.
            if (anim)
            {
                anim.Play("Attack");
            }

            //AUDIO VFX ------FMOD
            musicInstance.start();
        }



        private void PlayRandomSlashSound()
        {
            if (audioSource != null && slashSounds.Count > 0)
            {
                // Seleccionar un sonido aleatorio
                int randomIndex = random.Next(slashSounds.Count);
                AudioClip selectedSound = slashSounds[randomIndex];

                // Reproducir el sonido aleatorio
                audioSource.PlayOneShot(slashSounds.Random());
                Debug.Log("Play sound SFX");
            }
            else
            {
                Debug.LogWarning("No AudioSource or slash sounds available to play!");
            }
        }

        /// <summary>
        /// Draws the hit sphere in the editor so the radius can be tuned.
        /// </summary>
        private void OnDrawGizmos()
        {
            Gizmos.DrawWireSphere(hitboxPoint.position, radius);
        }
    }
}
