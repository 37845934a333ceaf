/*
 * Pet inventory panel. On enable it rebuilds one PetBtn per pet that PetManager holds and shows
 * the no-selection state. It then follows PetManager's select, delete, equip and unequip events.
 * Selecting a pet fills the detail view and stores it in selectedPetData, which the merge, equip
 * and unequip buttons pass back to PetManager. Listeners are added in Start and removed in
 * OnDestroy, so they stay attached while the panel is disabled.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyneTro {
    public class CanvasPetList : MonoBehaviour
    {
        public Transform parentPetList;
        public PetBtn petBtnPrefab;
        public PetData selectedPetData;
        public GameObject equipBtn;
        public GameObject unequipBtn;
        
        public TextMeshProUGUI petNameText;
        public TextMeshProUGUI petMergeText;
        public TextMeshProUGUI petEffectText;
        public TextMeshProUGUI petRarityText;
        public Image petIcon;
        public Image petRarityFrame;

        public GameObject noPetSelectedGo;
        public GameObject petSelectedGo;
        public TextMeshProUGUI mergeText;

        public TextMeshProUGUI totalPetEffectText;
        private void Start() {
            PetManager.I.onDeletePet.AddListener(OnDeletePet);
            PetManager.I.onSelectPet.AddListener(OnSelectPet);
            PetManager.I.onEquipPet.AddListener(OnEquipPet);
            PetManager.I.onUnequipPet.AddListener(OnUnequipPet);
        }

        private void OnDestroy() {
            PetManager.I.onSelectPet.RemoveListener(OnSelectPet);
            PetManager.I.onDeletePet.RemoveListener(OnDeletePet);
            PetManager.I.onEquipPet.RemoveListener(OnEquipPet);
            PetManager.I.onUnequipPet.RemoveListener(OnUnequipPet);
        }

        void OnEnable()
        {
            // Rebuilding on every enable picks up pets gained or lost while the panel was hidden,
            // and the selection view is reset to match.
            UtilityCode.DestroyChild(parentPetList);
            foreach (var petData in PetManager.I.allPetData.Values) {
                var petBtn = Instantiate(petBtnPrefab, parentPetList);
                petBtn.Init(petData);
            }

            petSelectedGo.SetActive(false);
            noPetSelectedGo.SetActive(true);
            UpdateTotalPetEffect();
        }

        public void OnDeletePet(PetData petData) {
            // Hides the detail view only when the deleted pet is the one on display. Each PetBtn
            // removes its own row.
            if (petData.key == selectedPetData.key) {
                petSelectedGo.SetActive(false);
                noPetSelectedGo.SetActive(true);
            }
        }
        public void OnSelectPet(PetData petData) {
            petSelectedGo.SetActive(true);
            noPetSelectedGo.SetActive(false);
            selectedPetData = petData;
            var petSo = petData.petSo;

            // Both buttons are hidden first, then one is shown according to isEquipped.
            equipBtn.SetActive(false);
            unequipBtn.SetActive(false);
            if (petData.isEquipped) {
                unequipBtn.SetActive(true);
            }
            else {
                equipBtn.SetActive(true);
            }

            petNameText.text = petSo.nameText.StringText;
            petMergeText.text = PetManager.I.GetPetMergeSoName(petData.petMergeType);
            petEffectText.text = string.Format("Dmg x{0}", petData.DmgX());
            petRarityText.text = petSo.RaritySo.nameText.StringText;
            petRarityFrame.color = petSo.RaritySo.rarityColor;
            petIcon.sprite = petSo.icon;
        }

        public void OnEquipPet(PetData petData) {
            // An equip change updates only the total line here. Each PetBtn refreshes its own
            // equipped marker.
            UpdateTotalPetEffect();
        }
        public void OnUnequipPet(PetData petData) {
            UpdateTotalPetEffect();
        }

        public void UpdateTotalPetEffect() {
            totalPetEffectText.text = string.Format("Dmg x{0}", PetManager.I.TotalEquippedPetDmgX());
        }

        /// <summary>
        /// Builds the merge label for selectedPetData from the number of similar pets held and
        /// duplicatedAmountNeeded + 1. For example, a duplicatedAmountNeeded of 2 passes 3 as the
        /// required figure.
        /// </summary>
        public void UpdateMergePetEffect() {
            string baseText = "";
            string priceText = CurrencyManager.I.GetPriceAndCurHave(
                PetManager.I.GetSimilarPetAmount(selectedPetData), 
                PetManager.I.GetPetMergeSo(selectedPetData.petMergeType).duplicatedAmountNeeded + 1
                ) ?? "";
            // Baby and teen pets get the next tier's name plus the count text. Adult is the last
            // tier and shows no count. Any other value leaves the label empty.
            switch (selectedPetData.petMergeType) {
                case PetMergeType.BABY:
                    baseText = "Merge Pet into <color=purple>Teen</color> ";
                    baseText += priceText;
                    break;
                case PetMergeType.TEEN:
                    baseText = "Merge Pet into <color=red>Adult</color> ";
                    baseText += priceText;
                    break;
                case PetMergeType.ADULT:
                    baseText = "Pet reached max merge tier";
                    break;
            }
            mergeText.text = baseText;
        }
        /// <summary>
        /// These handlers act on selectedPetData, so they depend on a pet having been selected
        /// first.
        /// </summary>
        public void OnMergeBtn() {
            PetManager.I.OnMergePet(selectedPetData);
        }
        public void OnEquipBtn() {
            PetManager.I.OnEquipPet(selectedPetData);
        }
        public void OnUnequipBtn() {
            PetManager.I.OnUnequipPet(selectedPetData);
        }
    }

}
