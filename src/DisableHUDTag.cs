/*
 * Hides the player HUD while this component is enabled and shows it again on disable.
 */
using UnityEngine;

namespace CyneTro
{
    public class DisableHUDTag : MonoBehaviour
    {
        private void OnEnable()
        {
            UIManager.I.EnablePlayerHud(false);
        }

        private void OnDisable()
        {
            // Any exception raised here is discarded.
            try
            {
                UIManager.I.EnablePlayerHud(true);
            }
            catch
            {
                
            }
        }
    }
}
