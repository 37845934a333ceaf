/*
 * World asset with no fields beyond those of BaseItemSo.
 */
using UnityEngine;

namespace CyneTro
{
    [CreateAssetMenuAttribute(menuName = "Map/World So")]
    public class WorldSo : BaseItemSo
    {
    }
}
