/*
 * Fills one area's section of an equipment list. The title shows only when the area is unlocked,
 * and each slot button gets the equipment of the chosen type at the same index, along with the
 * area's unlock flag.
 */
using TMPro;
using UnityEngine;

namespace CyneTro
{
    public class UIListEquipmentArea : MonoBehaviour
    {
        public AreaData areaData;
        public AreaSo areaSo;
        public TextMeshProUGUI areaTitleText;
        public UIEquipmentBtn[] uiEquipmentBts;
        
        public bool isUnlocked;
        
        public void Init(AreaSo areaSo, EquipmentType eqType)
        {
            this.areaSo = areaSo;
            areaData = AreaManager.I.GetAreaData(areaSo); 
            isUnlocked = areaData.isUnlocked;
            if (isUnlocked)
            {
                areaTitleText.text = areaSo.nameText.StringText;
            }
            else
            {
                areaTitleText.text = "?????";
            }
            
            // The area must supply at least as many equipment assets of this type as there are
            // buttons.
            for (int i = 0; i < uiEquipmentBts.Length; i++)
            {
                var eqSos = areaSo.GetEqSos(eqType);
                uiEquipmentBts[i].Init(eqSos[i], isUnlocked);
            }
        }
    }
}
