using UnityEngine;

namespace CyneTro
{
    /// <summary>
    /// Pet data holding only a damage multiplier.
    /// </summary>
    [CreateAssetMenu(menuName = "Pet/Pet So")]
    public class PetSo : BaseItemSo
    {
        //this value should be lower the higher the value
        public long dmgX;
    }
}
