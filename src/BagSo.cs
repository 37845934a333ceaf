using UnityEngine;

namespace CyneTro
{
    /// <summary>
    /// Bag equipment; a bigger effectVal means less weight and more capacity.
    /// </summary>
    [CreateAssetMenu(menuName = "Equipment/Bag So")]
    public class BagSo : EquipmentSo
    {
        //bigger number on the variable for bigger effect
        //for bags, bigger effect is for reducing weight and bigger capacity
    }
}
