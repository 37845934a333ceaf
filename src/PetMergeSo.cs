using UnityEngine;

namespace CyneTro
{
    [CreateAssetMenu(menuName = "Pet/Pet Merge So")]
    public class PetMergeSo : BaseItemSo
    {
        //duplicate with same type
        //duplicate with different type
        public PetMergeType petMergeType;

        //how many pet needed before upgrade
        public int duplicatedAmountNeeded = 3;
        /// <summary>
        /// Damage multiplier; 1 leaves damage unchanged.
        /// </summary>
        public long dmgX = 1;
        /// <summary>
        /// Size multiplier; 1 leaves size unchanged.
        /// </summary>
        public float sizeX = 1;
    }
}
