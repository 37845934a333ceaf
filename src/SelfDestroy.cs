/*
 * Destroys its GameObject destroyDelay seconds after Start when destroyOnStart is set, or at the
 * end of the current frame when DestroyGo is called.
 */
using MEC;
using UnityEngine;

namespace CyneTro
{
    public class SelfDestroy : MonoBehaviour
    {
        
        public bool destroyOnStart = true;
        public float destroyDelay = 2;

        private void Start()
        {
            if(destroyOnStart)
                Destroy(gameObject, destroyDelay);
        }

        
        public void DestroyGo()
        {
            Destroy(gameObject);
        }

        
    }
}
