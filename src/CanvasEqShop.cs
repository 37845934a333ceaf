/*
 * Equipment shop panel that lists one UIListEquipmentArea row per area in the area database, each
 * for the chosen equipment type. The weapon and bag buttons switch the type and rebuild the list.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CyneTro
{
    public class CanvasEqShop : MonoBehaviour
    {
        public EquipmentType eqType;

        public Transform parentEqList;
        public UIListEquipmentArea uiListEqAreaPrefab;
        
        public void OnChangeEqTypeWeaponClick()
        {
            OnChangeEqTypeClick(EquipmentType.WEAPON);
        }

        public void OnChangeEqTypeBagClick()
        {
            OnChangeEqTypeClick(EquipmentType.BAG);
        }

        public void OnChangeEqTypeClick(EquipmentType eqType)
        {
            this.eqType = eqType;
            InitListEq(eqType);
        }

        public void InitListEq(EquipmentType eqType)
        {
            // Old rows are destroyed first, so switching type replaces the list instead of adding
            // to it. The loop casts every database value to AreaSo, so any other type throws.
            UtilityCode.DestroyChild(parentEqList);
            //show unlock areas
            foreach (AreaSo areaSo in AreaManager.I.databaseAreaSo.baseItemList.Values)
            {
                var uiListEqShop = Instantiate(uiListEqAreaPrefab, parentEqList);
                uiListEqShop.Init(areaSo, eqType);
            }
        }
    }
}
