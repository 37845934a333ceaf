/*
 * Marks an object the player can interact with. Interact logs the object's name and fires
 * onInteract. For one-shot objects it then removes this component and moves the GameObject to the
 * Default layer. On disable, the object removes itself from the player's interact list.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CyneTro
{
    public class BaseInteractableObj : MonoBehaviour
    {
        public StringTextLoc objName;
        public bool interactOnce = true;
        public AudioClip overrideInteractSfx;
        public UnityEvent onInteract;
        public PlayerInteract playerInteract;


        [SerializeField] bool hasInteracted;

        void OnDisable()
        {

            // Replaces the serialized playerInteract with PlayerManager's one every time the
            // object is disabled.
            playerInteract = PlayerManager.I.playerInteract;

            if (playerInteract)
            {
                playerInteract.UnregisterInteractableObj(this);
            }
        }

        public virtual void Interact()
        {
            print("Interact " + objName.StringText);
            onInteract?.Invoke();

            if (interactOnce)
            {
                // Destroy is deferred to the end of the frame, so the layer change on the next
                // line still runs.
                Destroy(this);
                gameObject.layer = LayerMask.NameToLayer("Default");
            }
        }

    }
}
