using UnityEngine;

namespace CyneTro
{
    /// <summary>
    /// Base for equippable items; eqType decides which manager list the item goes into.
    /// </summary>
    public class EquipmentSo : BaseItemSo
    {
        public EquipmentType eqType;
        public long effectVal;
        //bigger number on the variable for bigger effect
    }
}
