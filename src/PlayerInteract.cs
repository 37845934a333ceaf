/*
 * Keeps a list of the interactable objects that the player's trigger overlaps and treats the first
 * one as the current target. Each Update picks that target and handles the interact key, and
 * LateUpdate shows or hides the prompt with the target's name. Interacting plays the object's own
 * sound when it has one, otherwise the default sound, and then calls the object's Interact.
 * Objects leave the list on trigger exit or when they are disabled.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

namespace CyneTro
{
    public class PlayerInteract : MonoBehaviour
    {
        public BaseInteractableObj currentInteractObject;
        [SerializeField] public List<BaseInteractableObj> allInteractedObjs;
        public AudioClip interactSfx;
        public KeyCode interactKeyCode;
        public GameObject canvasInteractGo;
        public TextMeshProUGUI interactBtnText;

        void OnTriggerEnter(Collider other)
        {
            // Colliders without a BaseInteractableObj give null, which Register ignores.
            RegisterInteractableObj(other.GetComponent<BaseInteractableObj>());
        }

        void OnTriggerExit(Collider other)
        {
            UnregisterInteractableObj(other.GetComponent<BaseInteractableObj>());
        }
        public void RegisterInteractableObj(BaseInteractableObj obj)
        {
            if (obj == null)
                return;

            // Repeated enters cannot add the same object twice, so each object appears at most
            // once.
            if (!allInteractedObjs.Contains(obj))
            {
                print("Add " + obj.name + " ke interactable obj");
                allInteractedObjs.Add(obj);
            }
        }

        public void UnregisterInteractableObj(BaseInteractableObj obj)
        {
            // Removing an object that is not in the list leaves the list unchanged.
            allInteractedObjs.Remove(obj);
        }

        void LateUpdate()
        {
            // Unity's null check also treats a destroyed component as null, so a destroyed entry
            // at the front of the list counts as no target.
            if (currentInteractObject == null)
            {
                canvasInteractGo.SetActive(false);
                return;
            }

            canvasInteractGo.SetActive(true);
            interactBtnText.text = currentInteractObject.objName.StringText;
        }

        public void OnInteract()
        {
            if (currentInteractObject != null)
            {
                if(currentInteractObject.overrideInteractSfx != null)
                {
                    AudioManager.I.PlaySound(currentInteractObject.overrideInteractSfx);
                }else
                {
                    AudioManager.I.PlaySound(interactSfx);

                }
                currentInteractObject.Interact();

            }
        }


        void Update()
        {
            if (allInteractedObjs.Count <= 0)
            {
                currentInteractObject = null;
            }
            else
            {
                // The earliest registered overlapping object wins, whatever its distance.
                currentInteractObject = allInteractedObjs[0];
            }

            // The target is chosen before the key is checked, so a press acts on this frame's
            // first entry.
            if(Input.GetKeyDown(interactKeyCode))
            {
                OnInteract();
            }
        }
    }
}
