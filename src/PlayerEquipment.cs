/*
 * Shows the equipment meshes on the player model that match what EquipmentManager has equipped.
 * Each equip event chooses the weapon or bag model list by the item's type. It activates only the
 * entries whose asset id matches and hides the rest of that list. On enable it applies both
 * current slots, so the visuals match on the first enable and on every re-enable.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace CyneTro {
    /// <summary>
    /// Pairs an equipment asset with the scene object that is shown while that asset is equipped.
    /// </summary>
    [System.Serializable]
    public class EquipmentModel {
        public EquipmentSo eqSo;
        public GameObject eqModel;
    }
    public class PlayerEquipment : MonoBehaviour
    {
        public EquipmentModel[] allWeaponEqModels;
        public EquipmentModel[] allBagEqModels;
        void Start()
        {
            EquipmentManager.I.onEquipEq.AddListener(OnEquip);
        }
        private void OnDestroy() {
            EquipmentManager.I.onEquipEq.RemoveListener(OnEquip);
        }
        void OnEnable()
        {
            OnEquip(EquipmentManager.I.weaponEq.eqSo);
            OnEquip(EquipmentManager.I.bagEq.eqSo);
        }
        public void OnEquip(EquipmentSo eqSo) {
            var allEqModels = GetAllEquipmentModel(eqSo);
            foreach (var eqModels in allEqModels) {
                // Compares ids rather than references, so any entry with the equipped id is shown.
                eqModels.eqModel.SetActive(eqSo.id == eqModels.eqSo.id);
            }
        }

        public EquipmentModel[] GetAllEquipmentModel(EquipmentSo eqSo) {
            switch (eqSo.eqType) {
                case EquipmentType.WEAPON:
                    return allWeaponEqModels;
                case EquipmentType.BAG:
                    return allBagEqModels;
            }
            // Types other than weapon and bag fall back to the weapon list.
            return allWeaponEqModels;
        }
    }
}
