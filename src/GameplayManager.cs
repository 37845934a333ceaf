/*
 * Central clicker-combat state: player stats, a capped money bag, and attack and auto-click
 * cooldowns. Each mouse press or auto-click tick raises onClick, which Awake wires to OnAttack, so
 * every attack passes through the attack cooldown. Equipping or unequipping through
 * EquipmentManager recomputes damage or bag capacity from the equipped weapon or bag.
 * ConverMoneyBagToMoney empties the bag into MONEY currency.
 */
using UnityEngine;
using UnityEngine.Events;


namespace CyneTro
{
    public class GameplayManager : MonoBehaviour
    {
        public static GameplayManager I;
        public long playerLv;
        public long playerXp;

        public long moneyBag;
        public long baseMoneyBagCap;

        public long baseDmg;

        public long moneyBagCap;
        public long dmg;

        public long dps;

        public long movementSpeed;

        public long luck;

        public long rebirthAmount;




        public AudioClip convertMoneyBagSfx;


        public float attackCdNeeded;
        public float curAttackCd;
        public bool isAutoBattle;
        public UnityEvent<bool> onAutoBattle;
        public bool isAutoClick;
        public float autoClickCdNeeded;
        public float curAutoClickCd;
        /// <summary>
        /// Every assignment recomputes the cap from the equipped bag and clamps to it. For example,
        /// base cap 100 plus a bag effect of 50 gives 150, so a bag at 120 with 40 added becomes
        /// 150. Only the upper bound is clamped.
        /// </summary>
        public long MoneyBag
        {
            get { return moneyBag; }
            set
            {
                moneyBag = value;
                moneyBagCap = MoneyBagCap();
                if (moneyBag >= moneyBagCap)
                {
                    moneyBag = moneyBagCap;
                }

                onMoneyBagChanges?.Invoke(moneyBag, moneyBagCap);
            }
        }


        /// <summary>
        /// Notifies onAutoBattle first, then sets auto click to the same value.
        /// </summary>
        public bool IsAutoBattle
        {
            get
            {
                return isAutoBattle;
            }
            set
            {
                isAutoBattle = value;
                onAutoBattle?.Invoke(isAutoBattle);


                IsAutoClick = value;
            }
        }


        public bool IsAutoClick
        {
            get
            {
                return isAutoClick;
            }
            set
            {
                isAutoClick = value;
            }
        }

        public void SetIsAutoBattle(bool enable)
        {
            IsAutoBattle = enable;
        }


        public UnityEvent onClick;
        public UnityEvent onAttack;
        public UnityEvent<long, long> onMoneyBagChanges;
        public UnityEvent onConvertMoneyBagToMoney;



        void Awake()
        {
            I = this;
            // Added in code on top of any inspector listeners, so every path that calls OnClick
            // reaches OnAttack.
            onClick.AddListener(OnAttack);
        }
        // Start is called before the first frame update
        void Start()
        {
            // Goes through the setter, so the cap is computed and listeners receive the first (0,
            // cap) pair. This needs EquipmentManager.I to be set already.
            MoneyBag = 0;

            EquipmentManager.I.onEquipEq.AddListener(OnEquipEq);
            EquipmentManager.I.onUnequipEq.AddListener(OnUnequipEq);
        }

        void OnDestroy()
        {
            EquipmentManager.I.onEquipEq.RemoveListener(OnEquipEq);
            EquipmentManager.I.onUnequipEq.RemoveListener(OnUnequipEq);
        }

        public void OnEquipEq(EquipmentSo eqSo)
        {
            UpdateEqStat(eqSo);
        }

        public void OnUnequipEq(EquipmentSo eqSo)
        {
            UpdateEqStat(eqSo);
        }

        /// <summary>
        /// Only weapon and bag types change derived stats; other types are ignored. The bag case
        /// sends the current bag with the new cap without assigning MoneyBag again.
        /// </summary>
        public void UpdateEqStat(EquipmentSo eqSo)
        {
            switch (eqSo.eqType)
            {
                case EquipmentType.WEAPON:
                    dmg = Dmg();
                    break;
                case EquipmentType.BAG:
                    moneyBagCap = MoneyBagCap();
                    onMoneyBagChanges?.Invoke(MoneyBag, moneyBagCap);
                    break;
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (isAutoClick)
            {
                // Counts down by frame time and fires once on expiry, then resets to the full
                // interval. Any overshoot below zero is dropped.
                curAutoClickCd -= Time.deltaTime;
                if (curAutoClickCd <= 0)
                {
                    OnClick();
                    curAutoClickCd = autoClickCdNeeded;
                }
            }

            // Keeps falling below zero while no attack happens; OnAttack treats any value at or
            // below zero as ready.
            curAttackCd -= Time.deltaTime;

            // A manual press and an auto-click in the same frame each call OnClick. With
            // attackCdNeeded above zero, the second is blocked by the cooldown the first just set.
            if (Input.GetMouseButtonDown(0))
            {
                OnClick();
            }
        }

        public long Dmg()
        {
            long weaponDmg = 0;

            if (EquipmentManager.I.weaponEq != null)
            {
                if (EquipmentManager.I.weaponEq.eqSo)
                {
                    weaponDmg = EquipmentManager.I.weaponEq.eqSo.effectVal;
                }
            }

            // Multiplication binds first, so the result is base + weapon × pet multiplier. For
            // example, base 5, weapon 10 and multiplier 3 give 35. With no weapon only baseDmg
            // remains.
            return baseDmg + weaponDmg * PetManager.I.totalDmgXPet;
        }

        public long MoneyBagCap()
        {
            long bagCap = 0;
            if (EquipmentManager.I.bagEq != null)
            {
                if (EquipmentManager.I.bagEq.eqSo)
                {
                    bagCap = EquipmentManager.I.bagEq.eqSo.effectVal;
                }
            }

            // Capacity is additive: a base of 100 plus a bag effect of 50 gives 150. With no bag
            // it is just the base.
            return baseMoneyBagCap + bagCap;
        }

        public long MovementSpeed()
        {
            return movementSpeed;
        }

        public void OnClick()
        {
            onClick?.Invoke();
        }

        public void OnAttack()
        {
            if (curAttackCd <= 0)
            {
                print("Attack Invoked!");
                onAttack?.Invoke();
                curAttackCd = attackCdNeeded;
            }

            print("Attack still cd");
        }

        public void AutoFarm()
        {

        }

        public void OnIncreaseMoneyBag(long amount)
        {
            MoneyBag += amount;
        }

        public void ConverMoneyBagToMoney()
        {
            // Only a positive bag converts. The whole amount is credited, then the bag is reset to
            // zero through the setter, which notifies listeners.
            if (MoneyBag > 0)
            {
                AudioManager.I.PlaySound(convertMoneyBagSfx);
                CurrencyManager.I.IncreaseCurrency(CurrencyType.MONEY, moneyBag);
                MoneyBag = 0;
            }
        }
    }
}
