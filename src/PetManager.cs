/*
 * Keeps the player's pet collection keyed by unique instance key, along with the equipped subset
 * and the combined damage multiplier of equipped pets. A gacha roll picks a weighted PetSo and
 * adds it as a new instance. Merging consumes duplicates of the same species and tier to raise one
 * pet's tier. Deleting unequips first, so removed pets leave both collections.
 * TotalEquippedPetDmgX runs at Start and after each successful merge; equip and unequip do not
 * rerun it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace CyneTro
{
    public class PetManager : MonoBehaviour
    {
        public static PetManager I;

        public BaseDatabaseSo databasePetSo;
        public BaseDatabaseSo databasePetMergeSo;
        public BaseDatabaseSo databasePetGachaSo;
        /// <summary>
        /// Keyed by instance key, not species id, so several pets of one species can coexist.
        /// </summary>
        public Dictionary<string, PetData> allPetData = new Dictionary<string, PetData>();
        public List<PetData> allEquippedPet;
        public CanvasPetList canvasPetList;
        public CanvasPetGacha canvasPetGacha;
        public long totalDmgXPet;

        public UnityEvent<PetData> onEquipPet;
        public UnityEvent<PetData> onUnequipPet;
        public UnityEvent<PetData> onSelectPet;
        public UnityEvent<PetData> onDeletePet;

        private void Awake()
        {
            I = this;
        }


        private void Start()
        {
            TotalEquippedPetDmgX();
        }

        public PetData GetPet(string key)
        {
            // Returns null for an unknown key rather than throwing.
            return allPetData.ContainsKey(key) ? allPetData[key] : null;
        }

        public void GetNewPet(PetSo petSo)
        {
            // Dictionary.Add throws if the key already exists, so the helper must return a key
            // that is not in allPetData.
            string key = UtilityCode.GetKeyInDict(petSo.id, allPetData);
            allPetData.Add(key, new PetData(key, petSo));
        }


        public void OnOpenCanvasPetList()
        {
            canvasPetList.gameObject.SetActive(true);
        }

        public void OnOpenCanvasPetGacha(PetGachaSo petGachaSo)
        {
            canvasPetGacha.gameObject.SetActive(true);
            canvasPetGacha.Init(petGachaSo);
        }

        public string GetPetMergeSoName(PetMergeType petMergeType)
        {
            return GetPetMergeSo(petMergeType).nameText.StringText;
        }

        public PetMergeSo GetPetMergeSo(PetMergeType petMergeType)
        {
            // Scans linearly for the tier. An unmatched tier falls back to the first database
            // entry, and an empty database makes First throw.
            foreach (var petMergeSo in databasePetMergeSo.baseItemList.Values)
            {
                var petMergeSoCasted = (PetMergeSo)petMergeSo;
                if (petMergeSoCasted.petMergeType == petMergeType)
                {
                    return petMergeSoCasted;
                }
            }

            return (PetMergeSo)databasePetMergeSo.baseItemList.First().Value;
        }

        public void OnSelectPet(PetData petData)
        {
            onSelectPet?.Invoke(petData);
        }

        public void OnEquipPet(PetData petData)
        {
            // The check keeps a pet that is equipped twice from being added to the list twice.
            if (!allEquippedPet.Contains(petData))
            {
                allEquippedPet.Add(petData);
            }

            petData.isEquipped = true;
            onEquipPet?.Invoke(petData);
        }

        public void OnUnequipPet(PetData petData)
        {
            allEquippedPet.Remove(petData);
            petData.isEquipped = false;
            onUnequipPet?.Invoke(petData);
        }

        public long TotalEquippedPetDmgX()
        {
            totalDmgXPet = 0;
            foreach (PetData pet in allEquippedPet)
            {
                totalDmgXPet += pet.DmgX();
            }

            // Clamped to at least 1, so with no equipped pets the multiplier is 1 instead of 0.
            if (totalDmgXPet <= 1)
            {
                totalDmgXPet = 1;
            }

            return totalDmgXPet;
        }

        public void OnDeletePet(PetData petData)
        {
            OnUnequipPet(petData);
            allPetData.Remove(petData.key);
            onDeletePet?.Invoke(petData);
        }

        /// <summary>
        /// Counts pets that share species id and tier, including the given pet itself.
        /// </summary>
        public int GetSimilarPetAmount(PetData petData)
        {
            int count = 0;
            foreach (var pet in allPetData.Values)
            {
                if (pet.id == petData.id && pet.petMergeType == petData.petMergeType)
                {
                    count++;
                }
            }

            return count;
        }

        public void OnMergePet(PetData petData)
        {
            // ADULT is treated as the top tier and stops the merge.
            if (petData.petMergeType == PetMergeType.ADULT)
            {
                UIManager.I.ShowPopUpAutoDissapear("Pet reached max merge tier", null);
                return;
            }

            List<PetData> similarPetData = new List<PetData>();


            // Collects up to similarAmountNeed other pets of the same species and tier, then
            // deletes them and promotes petData. For example, needing 2 with 3 matches deletes
            // only the first 2 found.
            void MergeLogic(int similarAmountNeed, PetMergeType nextMergeTier)
            {
                foreach (PetData pet in allPetData.Values)
                {
                    if (pet.key == petData.key)
                    {
                        continue;
                    }

                    if (pet.id != petData.id || pet.petMergeType != petData.petMergeType)
                    {
                        continue;
                    }

                    similarPetData.Add(pet);


                    if (similarPetData.Count >= similarAmountNeed)
                    {
                        break;
                    }
                }

                // Fewer matches than needed: nothing is deleted and the tier stays.
                if (similarPetData.Count < similarAmountNeed)
                {
                    return;
                }

                // Deleting after the scan avoids changing allPetData while it is being enumerated.
                foreach (var t in similarPetData)
                {
                    OnDeletePet(t);
                }

                petData.petMergeType = nextMergeTier;
                TotalEquippedPetDmgX();
            }


            int similarAmount = GetPetMergeSo(petData.petMergeType).duplicatedAmountNeeded;
            // The next tier is the next enum value, so the tiers must be declared in merge order.
            PetMergeType nextMergeType = petData.petMergeType + 1;
            MergeLogic(similarAmount, nextMergeType);
        }

        public PetSo DoGachaPet(PetGachaSo petGachaSo)
        {
            // Adds the rolled pet to the collection before returning it.
            var petSo = (PetSo)UtilityCode.GetItemSoDropRateWeighted(petGachaSo.itemDropRates.ToList());
            GetNewPet(petSo);
            return petSo;
        }
    }
}
