/*
 * Three separate scene behaviours share this file. One turns its object to face the main camera
 * every frame. One rolls each configured drop entry on its own against a percent chance and hands
 * the hits to the currency manager. One routes interaction callbacks to the matching manager.
 */
using UnityEngine;

namespace CyneTro
{
    public class WorldCanvasLookAtCam : MonoBehaviour
    {
        private Transform mainCam;

        void Start()
        {
            mainCam = MainCamera.I.transform;
        }

        /// <summary>
        /// Runs after all Update calls, so the facing uses the camera's position for this frame.
        /// </summary>
        private void LateUpdate()
        {
            if (mainCam != null)
            {
                transform.LookAt(mainCam); 
            }
        }
    }

    public class GiveRandomReward : MonoBehaviour
    {
        public WeightedItemSoDropRate[] allItemSoDropRates; 
        public void GiveReward()
        {
            CurrencyManager.I.GetReward(GetItemRewards(allItemSoDropRates),false,false);
        }
        
        /// <summary>
        /// Each entry is rolled on its own, so any number of items can come back, including none.
        /// Misses are left out rather than stored as nulls.
        /// </summary>
        public BaseItemData[] GetItemRewards(WeightedItemSoDropRate[] itemDropRate)
        {
            System.Collections.Generic.List<BaseItemData> result = new System.Collections.Generic.List<BaseItemData>();

            foreach (var item in itemDropRate)
            {
                var itemdata = GetItemReward(item);
                if (itemdata !=  null)
                {
                    result.Add(itemdata);
                }
            }
            
            return result.ToArray();
        }

        public BaseItemData GetItemReward(WeightedItemSoDropRate itemDropRate)
        {
            // Draws from 0 to 99.9999 and compares the draw with dropRate as a percentage, so 100
            // always hits, 0 never does and 25 hits about a quarter of the time. The amount is a
            // float between amountVec.x and amountVec.y cut down to a whole number, so 2.7 becomes
            // 2.
            if(Random.Range(0.000f,99.9999f) < itemDropRate.dropRate)
            {
                return new BaseItemData(itemDropRate.itemSoDrop,(long)Random.Range(itemDropRate.amountVec.x,itemDropRate.amountVec.y));
            }

            return null;
        }
    }

    public class InteractObjUtility : MonoBehaviour
    {
        public void OnIntShopCoin()
        {
            GameplayManager.I.ConverMoneyBagToMoney();
        }

        public void OnIntShopPet()
        {
            PetManager.I.OnOpenCanvasPetGacha(GetComponentInParent<AreaObj>().areaSo.petGachaSo);
        }
        
        public void OnIntShopEquipment()
        {
            EquipmentManager.I.OpenCanvasEqShop(EquipmentType.WEAPON);
        }

        public void OnIntShopArea(AreaSo areaSo)
        {
            AreaManager.I.OpenCanvasUnlockArea(areaSo);
        }
        
        public void OnIntNpcQuest()
        {
            
        }
    }
}
