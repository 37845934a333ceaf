/*
 * Fills an item detail panel from a BaseItemSo: Init stores the item, copies the text of its
 * nameText and descText and its icon into the UI, then applies the item's rarity name and colour
 * to the optional rarity label and frame.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace CyneTro
{
    /// <summary>
    /// Shows one item's name, description, icon and rarity.
    /// </summary>
    public class CanvasItemDetail : MonoBehaviour
    {
        public TextMeshProUGUI itemNameText;
        public TextMeshProUGUI itemDescText;
        public TextMeshProUGUI rarityText;
        public Image itemIcon;
        public Image itemFrame;

        public BaseItemSo baseItemSo;

        public void Init(BaseItemSo baseItemSo)
        {
            this.baseItemSo = baseItemSo;
            RaritySo raritySo = baseItemSo.RaritySo;

            itemNameText.text = baseItemSo.nameText.StringText;
            itemDescText.text = baseItemSo.descText.StringText;
            itemIcon.sprite = baseItemSo.icon;

            // The rarity label and frame may be left unassigned and are then skipped, but the
            // name, description and icon fields have no such check and must be set for Init to
            // finish.
            if (rarityText)
            {
                rarityText.text = raritySo.nameText.StringText;
                rarityText.color = raritySo.rarityColor;
            }

            if (itemFrame)
            {
                itemFrame.color = raritySo.rarityColor;
            }
        }
    }
}
