/*
 * Flips the shared auto-battle flag on each click and shows activateGO only while that flag is on.
 */
using UnityEngine;

namespace CyneTro {
    public class AutoBattleBtn : MonoBehaviour
    {
        public GameObject activateGO;
        public void OnClick() {
            GameplayManager.I.IsAutoBattle = !GameplayManager.I.IsAutoBattle;
            activateGO.SetActive(GameplayManager.I.IsAutoBattle);
        }
    }

}
