/*
 * Pet gacha asset holding weighted item drop rates.
 */
using UnityEngine;

namespace CyneTro
{
    [CreateAssetMenu(menuName = "Pet/Pet Gacha So")]
    public class PetGachaSo : BaseItemSo
    {
        public WeightedItemSoDropRate[] itemDropRates;
    }
}
