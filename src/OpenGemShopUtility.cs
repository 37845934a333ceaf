/*
 * Tells CurrencyManager that the gem shop is opening, then raises onOpenGemShop for reactions in
 * the scene.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CyneTro
{
    public class OpenGemShopUtility : MonoBehaviour
    {
        public UnityEvent onOpenGemShop;
        public void OpenGemShop()
        {
            CurrencyManager.I.OnOpenGemShop();
            onOpenGemShop?.Invoke();
        }
    }
}
