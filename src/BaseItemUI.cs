/*
 * Shows one item in the UI (name, icon, rarity-coloured frame and amount) from either a BaseItemSo
 * definition or a BaseItemData entry. Each part has its own flag for skipping it. The data
 * overload fills in the amount and then calls the definition overload, so both fields end up set.
 * The component can also initialise itself when enabled and open a detail canvas for its item.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace CyneTro
{

    public class BaseItemUI : MonoBehaviour
    {
        public bool initOnEnable = false;
        public TextMeshProUGUI itemNameText;
        public TextMeshProUGUI itemAmountText;
        public bool setItemName = true;
        public bool setItemIcon = true;
        public bool setItemAmount = true;
        public bool setItemFrame = true;
        public Image itemFrame;
        public Image itemIcon;
        public BaseItemData baseItemData;
        public BaseItemSo baseItemSo;

        protected virtual void Awake()
        {

        }

        protected virtual void OnEnable()
        {
            if (initOnEnable)
            {
                // Re-initialises from serialized data only when that data already points to a
                // definition; otherwise the UI is left as authored.
                if(baseItemData.baseItemSo != null)
                    Init(baseItemData);
            }

        }

        public virtual void Init(BaseItemSo baseItemSo)
        {
            this.baseItemSo = baseItemSo;
            if (itemNameText && setItemName)
            {
                itemNameText.text = baseItemSo.nameText.StringText;

            }

            if (itemIcon && setItemIcon)
            {
                itemIcon.sprite = baseItemSo.icon;
            }

            if (itemFrame && setItemFrame)
            {
                itemFrame.color = baseItemSo.RaritySo.rarityColor;
            }
        }


        public virtual void Init(BaseItemData baseItemData)
        {
            this.baseItemData = baseItemData;

            if (itemAmountText && setItemAmount)
            {
                // N0 adds group separators and drops decimals. For example, 12500 becomes
                // "12,500X" under a culture that uses commas.
                itemAmountText.text = $"{baseItemData.amount:N0}X";
            }

            Init(baseItemData.baseItemSo);

        }

        public void OpenItemDetail()
        {
            // Uses baseItemSo, which both Init overloads set.
            UIManager.I.OpenCanvasItemDetail(baseItemSo);
        }
    }
}
