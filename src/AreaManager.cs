/*
 * Keeps a runtime AreaData for each AreaSo in databaseAreaSo, keyed by id, and tracks the current
 * area. Awake unlocks and enters defaultAreaSo, so both events may fire before other components
 * subscribe in their Start. Entering an area sets curAreaData and raises onSetCurArea, which
 * AreaObj instances use to switch themselves on or off. BuyUnlockArea checks money, then level,
 * then deducts the price and unlocks.
 */
using System;
using System.Collections.Generic;
using FMODUnity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering.Universal;
using Random = UnityEngine.Random;

namespace CyneTro
{
    [Serializable]
    public class AreaData
    {
        public string id;
        public AreaSo areaSo;
        public bool isUnlocked;

        public AreaData() // required default constructor for the serializer
        {
        }

        public AreaData(AreaSo areaSo)
        {
            this.areaSo = areaSo;
            this.id = areaSo.id;
        }
    }

    public class AreaManager : MonoBehaviour
    {
        public static AreaManager I;

        public Dictionary<string, AreaData> allAreaData = new Dictionary<string, AreaData>();
        public List<AreaObj> allAreaObjs = new List<AreaObj>();
        public BaseDatabaseSo databaseAreaSo;
        public AreaSo defaultAreaSo;
        public AreaData curAreaData;
        public AreaObj curAreaobj;
        
        public CanvasUnlockArea canvasUnlockArea;

        public UnityEvent<AreaSo> onUnlockArea;
        public UnityEvent<AreaSo> onSetCurArea;

        void Awake()
        {
            // Assigned before InitArea so that listeners raised by the default unlock and the area
            // entry can already reach AreaManager.I.
            I = this;
            
            InitArea();
        }

        public void InitArea()
        {
            allAreaData.Clear();
            // A database value that is not an AreaSo becomes null through the as cast and throws
            // on areaSo.id. A repeated id makes Add throw.
            foreach (BaseSo item in databaseAreaSo.baseItemList.Values)
            {
                AreaSo areaSo = item as AreaSo;
                allAreaData.Add(areaSo.id, new AreaData(areaSo));
            }
            
            // Unlocking comes first so the default area is already marked unlocked when
            // onSetCurArea fires for it.
            OnUnlockArea(defaultAreaSo);
            SetCurArea(defaultAreaSo);
        }
        
        //GETTER
        public AreaData GetAreaData(AreaSo areaSo)
        {
            // Returns null for an id that InitArea did not register. OnUnlockArea uses the result
            // without a check.
            if (allAreaData.ContainsKey(areaSo.id))
            {
                return allAreaData[areaSo.id];
            }

            return null;
        }
        
        //SETTER
        public void SetCurArea(AreaObj areaObj)
        {
            curAreaobj = areaObj; //for the other action when areaobj has been activated
            
            areaObj.IsAreaActivate = true; //activate much better before, because will call onSetCurArea first and call IsAreaActivated false in other areaobjs
            SetCurArea(areaObj.areaSo);
        }

        public void SetCurArea(AreaSo areaSo)
        {
            // Re-entering the current area (same id) raises no event. When curAreaData holds no
            // areaSo yet, the test fails and the area is entered. The AreaObj overload has already
            // set IsAreaActivate before this return.
            if (curAreaData.areaSo && curAreaData.areaSo.id == areaSo.id)
            {
                print("Same area activation, don't do anything");
                return;
            }
            curAreaData = GetAreaData(areaSo);
            onSetCurArea?.Invoke(areaSo);
        }
        
        public void OpenCanvasUnlockArea(AreaSo areaSo)
        {
            canvasUnlockArea.gameObject.SetActive(true);
            canvasUnlockArea.Init(areaSo);
            
        }
        
        //UNLOCK AREA
        public bool BuyUnlockArea(AreaSo areaSo)
        {
            // Money is checked before level, so a player short of both sees only the money popup.
            // Nothing is deducted unless both checks pass.
            if (!CurrencyManager.I.CheckCanBuy(areaSo.moneyPrice.currencySo, areaSo.moneyPrice.amount))
            {
                UIManager.I.ShowPopUpAutoDissapear("Need More Money to Unlock Next Area", null);
                return false;
            }

            if (GameplayManager.I.playerLv < areaSo.lvReq)
            {
                UIManager.I.ShowPopUpAutoDissapear("Need Higher Level to Unlock Next Area", null);
                return false;
            }
            // The price is deducted by passing the negated amount.
            CurrencyManager.I.IncreaseCurrency(areaSo.moneyPrice.currencySo, -areaSo.moneyPrice.amount);

            OnUnlockArea(areaSo);
            return true;
        }
        
        public void OnUnlockArea(AreaSo areaSo)
        {
            GetAreaData(areaSo).isUnlocked = true;
            onUnlockArea?.Invoke(areaSo);
        }
    }
}
