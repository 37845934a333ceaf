/*
 * Passes trigger enter, stay and exit events on to UnityEvents for colliders whose tag is in tags,
 * or for any tag when the list is empty, and records the last matching object. With triggerOnce
 * set, the first matching enter or stay sets hasTriggered. After that all three callbacks are
 * ignored, exit included.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

namespace CyneTro
{
    public class BaseTrigger : MonoBehaviour
    {
        public List<string> tags;
        public bool triggerOnce;
        public GameObject collidedObject;

        public UnityEvent<GameObject> onTriggerEnter;
        public UnityEvent<GameObject> onTriggerExit;
        public UnityEvent<GameObject> onTriggerStay;

        [SerializeField] bool hasTriggered;

        protected virtual void Start()
        {

        }

        protected virtual void OnTriggerEnter(Collider other)
        {
            if (!CanTrigger())
                return;

            if (!CheckTag(other.tag))
                return;
            print(gameObject.name + " touch " + other.name);
            onTriggerEnter?.Invoke(other.gameObject);
            // collidedObject is assigned after the event fires, so enter listeners that read it
            // still see the previous object.
            collidedObject = other.gameObject;

            hasTriggered = true;
        }

        protected virtual void OnTriggerExit(Collider other)
        {
            if (!CanTrigger())
                return;
            if (!CheckTag(other.tag))
                return;
            // Exit never sets hasTriggered, so leaving does not use up a one-shot trigger.
            collidedObject = other.gameObject;
            onTriggerExit?.Invoke(other.gameObject);

        }

        protected virtual void OnTriggerStay(Collider other)
        {
            if (!CanTrigger())
                return;

            if (!CheckTag(other.tag))
                return;

            onTriggerStay?.Invoke(other.gameObject);
            hasTriggered = true;

            collidedObject = other.gameObject;
        }

        /// <summary>
        /// An empty list lets every tag pass. Otherwise the tag must match an entry exactly, as
        /// List.Contains compares strings.
        /// </summary>
        protected bool CheckTag(string tag)
        {
            if (this.tags.Count <= 0)
                return true;

            if (this.tags.Contains(tag))
            {

                return true;
            }
            else
            {
                return false;
            }
        }

        protected bool CanTrigger()
        {
            if (hasTriggered && triggerOnce)
            {
                return false;
            }

            return true;
        }
    }
}
