/*
 * Builds one EquipmentData per EquipmentSo in databaseEqSo, keyed by id, and files the same
 * objects into weapon and bag dictionaries. A flag changed through one dictionary therefore shows
 * in the others. weaponEq and bagEq hold the equipped entry of each slot. Equipping requires the
 * item to be unlocked, clears the slot through OnUnequipEq, and raises onEquipEq. Unlocking sets
 * the flag and raises onUnlockEq. Awake publishes the singleton and then unlocks and equips the
 * default bag and weapon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FMODUnity;
using UnityEngine;
using UnityEngine.Events;

namespace CyneTro
{
    [Serializable]
    public class EquipmentData
    {
        public string id;
        public EquipmentSo eqSo;
        public bool isUnlocked;
        public bool isEquipped;

        public EquipmentData()
        {
        }

        public EquipmentData(EquipmentSo eqSo)
        {
            this.eqSo = eqSo;
            id = eqSo.id;
        }
    }

    public class EquipmentManager : MonoBehaviour
    {
        public static EquipmentManager I;

        public BaseDatabaseSo databaseEqSo;
        public BaseDatabaseSo databaseEqWeaponSo;
        public BaseDatabaseSo databaseEqBagSo;

        public EquipmentSo defaultWeaponSo;
        public EquipmentSo defaultBagSo;

        public Dictionary<string, EquipmentData> allEqData = new Dictionary<string, EquipmentData>();
        public Dictionary<string, EquipmentData> allWeaponData = new Dictionary<string, EquipmentData>();
        public Dictionary<string, EquipmentData> allBagData = new Dictionary<string, EquipmentData>();

        /// <summary>
        /// Starts as an empty record with no eqSo, so the first OnUnequipEq finds nothing to clear.
        /// </summary>
        public EquipmentData weaponEq = new EquipmentData();
        public EquipmentData bagEq = new EquipmentData();

        public EquipmentSo curSelectedEq;

        public UnityEvent<EquipmentSo> onUnlockEq;
        public UnityEvent<EquipmentSo> onEquipEq;
        public UnityEvent<EquipmentSo> onUnequipEq;
        public UnityEvent<EquipmentSo> onSelectEq;

        public CanvasEqShop canvasEqShop;

        void Awake()
        {
            // Assigned before InitEquipment so that listeners raised by the default unlock and
            // equip can already reach EquipmentManager.I.
            I = this;

            InitEquipment();
        }

        public void OpenCanvasEqShop()
        {
            OpenCanvasEqShop(EquipmentType.WEAPON);
        }

        public void OpenCanvasEqShop(EquipmentType eqType)
        {
            canvasEqShop.InitListEq(eqType);
            canvasEqShop.gameObject.SetActive(true);
        }

        public void InitEquipment()
        {
            #region SETTING ALL EQUIPMENTS

            allEqData.Clear();
            // The foreach casts every database value to EquipmentSo, so another type throws. A
            // repeated id makes Add throw.
            foreach (EquipmentSo eqSo in databaseEqSo.baseItemList.Values)
            {
                allEqData.Add(eqSo.id, new EquipmentData(eqSo));
            }

            #endregion

            #region SETTING EQUIPMENT LIST BY TYPES

            allWeaponData.Clear();
            allBagData.Clear();

            //Load all saved data to each list for the game to access this data
            //ngeloop data sesuai id, terus assignin datanya
            foreach (var petData in allEqData)
            {
                // Entries of any other type stay only in allEqData.
                switch (petData.Value.eqSo.eqType)
                {
                    case EquipmentType.WEAPON:
                        allWeaponData.Add(petData.Key, petData.Value);
                        break;
                    case EquipmentType.BAG:
                        allBagData.Add(petData.Key, petData.Value);
                        break;
                }
            }

            #endregion

            // The unlocks must come before the equips, because OnEquipEq does nothing for a locked
            // item.
            OnUnlockEq(defaultBagSo); //default amu tas gratis
            OnUnlockEq(defaultWeaponSo); //default selalu jatuhin pistol

            OnEquipEq(defaultWeaponSo);
            OnEquipEq(defaultBagSo);
        }

        //GETTER
        public Dictionary<string, EquipmentData> GetEqDataDict(EquipmentType eqType)
        {
            switch (eqType)
            {
                case EquipmentType.WEAPON:
                    return allWeaponData;
                case EquipmentType.BAG:
                    return allBagData;
            }

            // Types other than WEAPON and BAG get the full dictionary.
            return allEqData;
        }

        //get from dictionary the EqData
        public EquipmentData GetEqData(EquipmentSo eqSo)
        {
            if (allEqData.ContainsKey(eqSo.id))
            {
                return allEqData[eqSo.id];
            }

            // Returns null for an unregistered id. OnEquipEq and OnUnlockEq use the result without
            // a check.
            return null;
        }

        //SETTER
        //set on select eq
        public void OnSelectEq(EquipmentSo eqSo)
        {
            curSelectedEq = eqSo;
            onSelectEq?.Invoke(eqSo);
        }

        //set on equip
        //check if unlocked, unequip current, equip selected, isequipped = true
        public void OnEquipEq(EquipmentSo eqSo)
        {
            EquipmentData curEqData = GetEqData(eqSo);
            // A locked item is ignored with no slot change and no event.
            if (curEqData.isUnlocked) //if currently have it then unlocked
            {
                // Clearing the slot first resets the old entry's isEquipped, so one item per slot
                // carries the flag.
                OnUnequipEq(eqSo.eqType);

                print("Equip " + curEqData.eqSo.nameText.StringText);
                switch (eqSo.eqType)
                {
                    case EquipmentType.WEAPON:
                        weaponEq = curEqData;
                        break;
                    case EquipmentType.BAG:
                        bagEq = curEqData;
                        break;
                }

                curEqData.isEquipped = true;
                onEquipEq?.Invoke(eqSo);
            }
        }

        //set on unequip
        //current wep eq = new eq, current eq false, 
        public void OnUnequipEq(EquipmentType eqType)
        {
            print($"on unequip type: {eqType}");
            EquipmentSo curEqSo = null;
            switch (eqType)
            {
                case EquipmentType.WEAPON:
                    if (weaponEq != null && weaponEq.eqSo != null)
                    {
                        curEqSo = weaponEq.eqSo;
                        weaponEq.isEquipped = false;
                        // The weapon slot is left null here, while the bag slot below gets a fresh
                        // empty record. The null and eqSo checks above accept both forms, and
                        // OnEquipEq refills the slot right after.
                        weaponEq = null;
                    }
                    break;
                case EquipmentType.BAG:
                    if (bagEq != null && bagEq.eqSo != null)
                    {
                        curEqSo = bagEq.eqSo;
                        bagEq.isEquipped = false;
                        bagEq = new EquipmentData();
                    }
                    break;
            }
            // Raised even when the slot was empty, with a null argument in that case.
            onUnequipEq?.Invoke(curEqSo);
        }

        //set on unlock
        //isunlocked = true
        public void OnUnlockEq(EquipmentSo eqSo)
        {
            EquipmentData curEqData = GetEqData(eqSo);
            curEqData.isUnlocked = true;
            onUnlockEq?.Invoke(eqSo);
        }
        
        public void OnBuyEq(EquipmentSo eqSo)
        {
            // Unlocks only when CurrencyManager.I.CanBuy returns true for the shop price. The item
            // is not equipped.
            if (CurrencyManager.I.CanBuy(eqSo.itemShop.price, true))
            {
                OnUnlockEq(eqSo);
            }
        }

        public void CheatUnlockAllEq()
        {
            // Sets the flags directly, so onUnlockEq is not raised.
            foreach (var item in allEqData.Values)
            {
                item.isUnlocked = true;
            }
        }
    }
}
