/*
 * Drives one equipment slot in a list. Init looks up the saved data for an equipment asset and
 * shows one of locked, buy, equip or equipped. The EquipmentManager events registered in Start
 * keep those objects in step afterwards. Each handler acts only when the event's asset id matches
 * this slot's, except selection, which every slot re-evaluates. Clicks go through OnClick, which
 * blocks locked areas and otherwise asks the manager to select this item.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyneTro
{
    public class UIEquipmentBtn : MonoBehaviour
    {
        public EquipmentSo eqSo;
        public EquipmentData eqData;
        public GameObject lockedGo;
        public GameObject selectedGo;
        public GameObject buyBtnGo;
        public GameObject equipBtnGo;
        public GameObject equippedGo;

        public bool isUnlocked;
        public bool areaUnlocked;
        public TextMeshProUGUI priceText;
        public Image eqIcon;

        void Start()
        {
            RegisterEvent();
        }

        private void OnDestroy()
        {
            UnregisterEvent();
        }

        /// <summary>
        /// Registered in Start and removed in OnDestroy, so the slot keeps reacting to the manager
        /// while it is disabled.
        /// </summary>
        public void RegisterEvent()
        {
            EquipmentManager easMgr = EquipmentManager.I;
            easMgr.onUnlockEq.AddListener(OnUnlockEq);
            easMgr.onEquipEq.AddListener(OnEquipEq);
            easMgr.onUnequipEq.AddListener(OnUnequipEq);
            easMgr.onSelectEq.AddListener(OnSelectEq);
        }

        public void UnregisterEvent()
        {
            EquipmentManager easMgr = EquipmentManager.I;
            easMgr.onUnlockEq.RemoveListener(OnUnlockEq);
            easMgr.onEquipEq.RemoveListener(OnEquipEq);
            easMgr.onUnequipEq.RemoveListener(OnUnequipEq);
            easMgr.onSelectEq.RemoveListener(OnSelectEq);
        }

        /// <summary>
        /// Every state object, including the selection highlight, is switched off first, so the
        /// branches below turn on exactly one of locked, buy, equip or equipped; the price and icon
        /// are set in every case.
        /// </summary>
        public void Init(EquipmentSo eqSo, bool areaUnlocked = false)
        {
            eqData = EquipmentManager.I.GetEqData(eqSo);
            this.eqSo = eqSo;
            this.areaUnlocked = areaUnlocked;
            lockedGo.SetActive(false);
            selectedGo.SetActive(false);
            buyBtnGo.SetActive(false);
            equipBtnGo.SetActive(false);
            equippedGo.SetActive(false);

            if (areaUnlocked)
            {
                if (eqData.isUnlocked)
                {
                    if (eqData.isEquipped)
                    {
                        equippedGo.SetActive(true);
                    }
                    else
                    {
                        equipBtnGo.SetActive(true);
                    }
                }
                else
                {
                    buyBtnGo.SetActive(true);
                }
            }
            else
            {
                lockedGo.SetActive(true);
            }

            priceText.text = CurrencyManager.I.GetPriceStr2(eqSo.itemShop.price);
            eqIcon.sprite = eqSo.icon;
        }

        /// <summary>
        /// Runs for every selection: a slot whose id differs turns its highlight off, so only slots
        /// with the selected id stay highlighted.
        /// </summary>
        public void OnSelectEq(EquipmentSo eqSo)
        {
            selectedGo.SetActive(this.eqSo.id == eqSo.id);
        }

        public void OnUnlockEq(EquipmentSo eqSo)
        {
            if (eqSo.id == this.eqSo.id)
            {
                buyBtnGo.SetActive(false);
                equipBtnGo.SetActive(true);
            }
        }

        public void OnUnequipEq(EquipmentSo eqSo)
        {
            if (this.eqSo.id == eqSo.id)
            {
                equipBtnGo.SetActive(true);
                equippedGo.SetActive(false);
            }
        }

        public void OnEquipEq(EquipmentSo eqSo)
        {
            if (this.eqSo.id == eqSo.id)
            {
                equipBtnGo.SetActive(false);
                equippedGo.SetActive(true);
            }
        }

        public void OnClick()
        {
            if (!areaUnlocked)
            {
                UIManager.I.ShowPopUpAutoDissapear("Item Locked!", null);
                return;
            }

            EquipmentManager.I.OnSelectEq(eqSo);
            print("PREVIEW EQ");
        }

        public void OnBuyClick()
        {
            EquipmentManager.I.OnBuyEq(eqSo);
            OnClick();
        }

        /// <summary>
        /// Runs the same area check and selection as a plain click, then asks the manager to equip.
        /// </summary>
        public void OnEquipClick()
        {
            OnClick();
            EquipmentManager.I.OnEquipEq(eqSo);
        }
    }
}
