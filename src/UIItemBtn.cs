/*
 * Adds a focus frame to an item button. The frame shows only when the selected item's id matches
 * the id of the item held by this object's BaseItemUI.
 */
using UnityEngine;

namespace CyneTro
{
    public class UIItemBtn : BaseButton
    {
        private BaseItemUI baseItemUI;
        public GameObject focusGo;

        protected override void Awake()
        {
            base.Awake();
            baseItemUI = GetComponent<BaseItemUI>();
        }

        public void OnSelected(BaseItemData baseItemData)
        {
            focusGo.SetActive(baseItemData.id == baseItemUI.baseItemData.id);
        }
    }
}
