using UnityEngine;

namespace CyneTro
{
    /// <summary>
    /// Weapon equipment; a bigger effectVal means more damage.
    /// </summary>
    [CreateAssetMenu(menuName = "Equipment/Weapon So")]
    public class WeaponSo : EquipmentSo
    {
        //bigger number on the variable for bigger effect
        //for weapons, bigger effect is for damage
    }
}
