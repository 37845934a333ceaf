/*
 * Holds one owned pet: a unique key, the species id copied from its PetSo, its merge tier and an
 * equipped flag.
 */
using UnityEngine;

namespace CyneTro
{
    [System.Serializable]
    public class PetData
    {
        public string id;
        public string key;
        public PetSo petSo;
        public PetMergeType petMergeType;
        public bool isEquipped;

        /// <summary>
        /// The pet's multiplier times its tier's multiplier; for example, 3 and 2 give 6.
        /// </summary>
        public long DmgX()
        {
            return
                petSo.dmgX *
                PetManager.I.GetPetMergeSo(petMergeType).dmgX;
        }

        public PetData()
        {
            
        }
        
        public PetData(string key, PetSo petSo)
        {
            this.key = key;
            id = petSo.id;
            this.petSo = petSo;
        }
    }
}
