/*
 * Shows the name, icon and effect value of an equipment asset. Init runs on enable with the
 * manager's current selection and again on every selection event, which is registered in Start and
 * removed in OnDestroy. A null asset leaves the previous display as it is.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyneTro
{
    public class UIPreviewEquipment : MonoBehaviour
    {
        public TextMeshProUGUI eqNameText;
        public TextMeshProUGUI eqValText;
        public Image eqIcon;

        void Start()
        {
            EquipmentManager easMgr = EquipmentManager.I;
            easMgr.onSelectEq.AddListener(Init);
        }

        private void OnDestroy()
        {
            EquipmentManager easMgr = EquipmentManager.I;
            easMgr.onSelectEq.RemoveListener(Init);
        }
        
        private void OnEnable()
        {
            Init(EquipmentManager.I.curSelectedEq);
        }

        public void Init(EquipmentSo eqSo)
        {
            if (eqSo == null)
            {
                return;
            }

            eqIcon.sprite = eqSo.icon;
            eqNameText.text = eqSo.nameText.StringText;
            eqValText.text = string.Format("{0}", eqSo.effectVal);
        }
    }
}
