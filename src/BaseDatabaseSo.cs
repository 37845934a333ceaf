/*
 * Odin-serialized asset mapping string keys to BaseSo entries. AreaManager, EquipmentManager and
 * EnemyManager read its values to build their data.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

namespace CyneTro
{
    [CreateAssetMenu(menuName = "Database")]
    public class BaseDatabaseSo : SerializedScriptableObject
    {
        public Dictionary<string, BaseSo> baseItemList;

        public string filterAsset;

        public string assetPath;
    }
}
