/*
 * Configuration for one area: unlock price and level, enemies with a base HP, and the weapons and
 * bags tied to it. The enemy lookups return the first match and fall back to the first entry of
 * enemySos when nothing matches.
 */
using UnityEngine;

namespace CyneTro
{
    [CreateAssetMenuAttribute(menuName = "Map/Area So")]
    public class AreaSo : BaseItemSo
    {
        public PetGachaSo petGachaSo;

        public CurrencyAndValue moneyPrice;
        public long lvReq;
        
        public long baseEnemyHp;
        public EnemySo[] enemySos;

        public WeaponSo[] weaponSos;
        public BagSo[] bagSos;

        public EnemySo GetEnemySo(EnemyDifficultySo enemyDifSo)
        {
            // Compares difficulty assets by id. An empty enemySos makes the fallback throw
            // IndexOutOfRangeException.
            for (int i = 0; i < enemySos.Length; i++)
            {
                if (enemySos[i].enemyDifficultySo.id == enemyDifSo.id)
                {
                    return enemySos[i];
                }
            }
            return enemySos[0];
        }

        //according to enemy difficutly so being used to spawn enemy
        public EnemySo GetEnemySo(EnemyType enemyType)
        {
            for (int i = 0; i < enemySos.Length; i++)
            {
                if (enemySos[i].enemyDifficultySo.enemyType == enemyType)
                {
                    return enemySos[i];
                }
            }

            return enemySos[0];
        }
        
        public EquipmentSo[] GetEqSos(EquipmentType eqType)
        {
            switch (eqType)
            {
                case EquipmentType.WEAPON:
                    return weaponSos;
                case EquipmentType.BAG:
                    return bagSos;
            }
            // Equipment types other than WEAPON and BAG get weaponSos.
            return weaponSos;
        }

    }
}
