/*
 * Forwards an interaction to its listeners, passing along the area asset assigned to this object.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CyneTro
{
    public class IntObjShopArea : MonoBehaviour
    {
        public AreaSo areaSo;
        public UnityEvent<AreaSo> onInteract;
        public void OnInteract()
        {
            onInteract?.Invoke(areaSo);
        }
    }
}
