/*
 * Turns off each Behaviour in componentsToDisable once, during Start; if other code enables them
 * later, this component does not disable them again.
 */
using UnityEngine;

namespace CyneTro
{
    public class DisableComponentOnStart : MonoBehaviour
    {
        public Behaviour[] componentsToDisable;
        
        private void Start()
        {
            foreach (Behaviour componentToDisable in componentsToDisable)
            {
                componentToDisable.enabled = false;
            }
        }
    }
}
