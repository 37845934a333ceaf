/*
 * Shows one currency's amount and icon on a button and keeps them current. Init stores the
 * CurrencySo and subscribes to CurrencyManager's change event, and also to EnergyManager's event
 * for energy. OnCurValChanges filters these events by id before refreshing. Energy amounts are
 * read from EnergyManager and all other currencies from CurrencyManager. Listeners are removed
 * again on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace CyneTro
{
    public class CurrencyUI : BaseButton
    {   
        public TextMeshProUGUI currencyAmountText;
        public Image currencyIcon;

        public CurrencySo currencySo;
        public bool useSpriteCode = false; 

        protected override void Start() 
        {
            base.Start();

            // Runs with the inspector-assigned currencySo. Unity calls OnEnable before Start, so
            // the first display comes from OnEnable.
            Init(currencySo);
        }

        public void Init(CurrencySo currencySo)
        { 
            // A null asset leaves the stored currency, the icon and all listeners as they were.
            if (currencySo == null)
            {
                return;
            }
            
            this.currencySo = currencySo;

            var currencyManager = CurrencyManager.I;

            if (currencyIcon)
            {
                currencyIcon.sprite = currencySo.icon;
            }
            
            UpdateCurrencyAmount();

            //When value of coins change is called, change the ui
            // Listeners from an earlier Init are removed first, so each change updates once.
            RemoveListeners();
            currencyManager.onCurValChanges.AddListener(OnCurValChanges);
            // Energy lives in EnergyManager, which reports its own changes.
            if (currencySo.currencyType == CurrencyType.ENERGY)
            {
                EnergyManager.I.onEnergyChangesLong.AddListener(UpdateCurrencyAmount);
            }
        }

        void OnDestroy()
        {
            // Unsubscribes so the managers' events stop calling back into this component once it
            // is destroyed.
            RemoveListeners();
        }

        void RemoveListeners()
        {
            // Both listeners are removed whatever the currency type; removing one that was never
            // added has no effect.
            CurrencyManager.I.onCurValChanges.RemoveListener(OnCurValChanges);
            EnergyManager.I.onEnergyChangesLong.RemoveListener(UpdateCurrencyAmount);
        }

        public void OnCurValChanges(CurrencyAndValue curVal)
        {
            // The manager raises one event for every currency, so only the event whose id matches
            // this display refreshes it.
            if (curVal.id == currencySo.id) 
            {
                UpdateCurrencyAmount();
            }
        }

        public void UpdateCurrencyAmount()
        {
            // The source depends on type: ENERGY reads EnergyManager.I.Energy, every other type
            // asks CurrencyManager for this asset's amount.
            long coinAmount = currencySo.currencyType == CurrencyType.ENERGY ? EnergyManager.I.Energy : CurrencyManager.I.GetCurValAmount(currencySo);

            UpdateCurrencyAmount(coinAmount);
           
        } 

        public void UpdateCurrencyAmount(long value)
        {
            // N0 adds group separators and no decimals, so 1234567 shows as 1,234,567 in an
            // English culture.
            currencyAmountText.text = string.Format("{0:N0}", value);

            if (useSpriteCode)
            {
                // Appends the currency's sprite code after a space, so the amount is followed by
                // its icon glyph inside the text itself.
                currencyAmountText.text += " " + currencySo.currencySpriteCode;
            }

            if (currencyIcon)
            {
                currencyIcon.sprite = currencySo.icon;
            }
        }

        protected override void OnEnable() 
        {
            base.OnEnable();
            
            // Energy goes straight to EnergyManager's value; other currencies take the lookup path
            // in UpdateCurrencyAmount.
            if (currencySo.currencyType == CurrencyType.ENERGY)
            {
                UpdateCurrencyAmount(EnergyManager.I.Energy);
            }
            else
            {
                UpdateCurrencyAmount();
            }

        }
    }
}
