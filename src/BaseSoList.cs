/*
 * Odin-serialized asset that holds a list of BaseSo assets.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

namespace CyneTro
{
    [CreateAssetMenu(menuName = "Group List So")]
    public class BaseSoList : SerializedScriptableObject
    {
        public List<BaseSo> baseSos;
    }
}
