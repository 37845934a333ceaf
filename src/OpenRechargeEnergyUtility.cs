/*
 * Asks EnergyManager to open its energy recharge canvas.
 */
using UnityEngine;

namespace CyneTro
{
    public class OpenRechargeEnergyUtility : MonoBehaviour
    {
        public void OpenRechargeEnergyCanvas()
        {
            EnergyManager.I.OpenCanvasRechargeEnergy();
        }
    }
}
