using UnityEngine;

namespace CyneTro
{
    //Add to BaseItemSo to determine the rarity of item
    [CreateAssetMenu(menuName = "Rarity")]
    public class RaritySo : BaseSo
    {
        /// <summary>
        /// Colour of the rarity for the UI; colorCode holds the same colour as a string for rich
        /// text.
        /// </summary>
        public Color32 rarityColor;
        public Sprite rarityFrame;
        public RarityType rarityType;
        public string colorCode;
    }
}
