/*
 * One entry in the pet list. Init fills its multiplier text, rarity colour and icon from a
 * PetData, and PetManager events keep its selection and equip markers up to date. Every button
 * receives every event and compares keys with its own pet, and it destroys itself when that pet is
 * deleted. Init must run before those events arrive, because each handler reads petData.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyneTro {
    public class PetBtn : MonoBehaviour
    {
        public PetData petData;
        public TextMeshProUGUI effectText;
        public Image petIcon;
        public Image labelImg;
        public GameObject selectedGo;
        public GameObject equippedGo;

        public void Init(PetData petData) {
            this.petData = petData;
            // Shows only the damage multiplier, so a DmgX of 2 reads x2.
            effectText.text = string.Format("x{0}", petData.DmgX());
            labelImg.color = petData.petSo.RaritySo.rarityColor;
            petIcon.sprite = petData.petSo.icon;
            CheckOnEquip();
        }

        private void Start() {
            // Equip and unequip share one handler, because both only refresh the equipped marker.
            PetManager.I.onSelectPet.AddListener(OnSelectPet);
            PetManager.I.onEquipPet.AddListener(OnEquipPet);
            PetManager.I.onUnequipPet.AddListener(OnEquipPet);
            PetManager.I.onDeletePet.AddListener(OnDeletePet);
        }

        void OnEnable()
        {
        }
        private void OnDestroy() {
            PetManager.I.onSelectPet.RemoveListener(OnSelectPet);
            PetManager.I.onEquipPet.RemoveListener(OnEquipPet);
            PetManager.I.onUnequipPet.RemoveListener(OnEquipPet);
            PetManager.I.onDeletePet.RemoveListener(OnDeletePet);
        }
        
        public void OnDeletePet(PetData petData) {
            if (petData.key == this.petData.key) {
                // Only the row whose key matches the deleted pet removes itself.
                Destroy(gameObject);
            }
        }
        public void OnSelectedClick() {
            PetManager.I.OnSelectPet(petData);
        }
        public void OnSelectPet(PetData petData) {
            // Selecting any pet updates every button: the one whose key matches shows selectedGo,
            // and the rest hide theirs.
            selectedGo.SetActive(this.petData.key == petData.key);
        }
        /// <summary>
        /// Any equip or unequip event re-reads this pet's own isEquipped flag.
        /// </summary>
        public void OnEquipPet(PetData petData) {
            CheckOnEquip();
        }
        public void CheckOnEquip() {
            equippedGo.SetActive(petData.isEquipped);
        }
    }

}
