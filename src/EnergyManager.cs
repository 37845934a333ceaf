/*
 * Keeps the player's energy and its timed regeneration as a singleton. Setting Energy caps it at
 * eneryCap, fires the max or not-max event and the change events, and saves it. Setting
 * RechargeTime adds one energy and restarts the timer at zero when the timer reaches
 * RechargeTimeNeeded. Each real-time tick from RealTimeManager adds one unit of recharge time, and
 * offline time is replayed the same way, one unit at a time, until energy is full. Awake loads
 * saved values, with a default of 5 energy, and Start hooks SaveGame into SaveManager's save
 * event.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

namespace CyneTro
{
    public class EnergyManager : MonoBehaviour
    {
        public static EnergyManager I;

        public long energy;
        public long eneryCap;

        public long Energy
        {
            get
            {
                return energy;
            }
            set
            {
                // Only the upper bound is enforced here; there is no lower bound.
                energy = value;

                long curEnergyCapLong = GetEnergyCap();

                // For example, with a cap of 5, setting 7 stores 5. onMaxEnergy fires on every set
                // at or above the cap, not just when the cap is first reached.
                if (ReachedEnergyMax())
                {
                    energy = curEnergyCapLong;

                    if (onMaxEnergy != null)
                        onMaxEnergy.Invoke();
                }
                else
                {
                    if (onNotMaxEnergy != null)
                        onNotMaxEnergy.Invoke();
                }

                if (onEneryChanges != null)
                    onEneryChanges.Invoke();

                if (onEnergyChangesLong != null)
                    onEnergyChangesLong.Invoke(energy);

                if (onEnergyChangesLongLong != null)
                    onEnergyChangesLongLong.Invoke(energy, curEnergyCapLong);
                
                // Saves on every change, in addition to SaveGame.
                ES3.Save<long>(ENERGY, energy);
            }
        }

        public UnityEvent onEneryChanges;
        public UnityEvent<long> onEnergyChangesLong;
        public UnityEvent<long, long> onEnergyChangesLongLong;

        public bool ReachedEnergyMax()
        {
            long curEnergyCapLong = GetEnergyCap();

            if (energy >= curEnergyCapLong)
                return true;
            else
                return false;
        }

        public long GetEnergyCap() 
        {
            return eneryCap;
        }

        // Recharge Energy
        public long rechargeTime;
        public long rechargeTimeNeeded;

        public long RechargeTime
        {
            get
            {
                return rechargeTime;
            }
            set
            {
                rechargeTime = value;

                long curRechargeTimeNeeded = RechargeTimeNeeded();

                // For example, with 300 needed, going from 299 to 300 resets the timer to 0 and
                // adds one energy. Ticks keep counting when energy is full; the extra energy is
                // then clamped away.
                if (rechargeTime >= curRechargeTimeNeeded)
                {
                    rechargeTime = 0;
                    Energy++;
                }
                if (onRechargeTimeChanges != null)
                    onRechargeTimeChanges.Invoke();

                if (onRechargeTimeChangesLong != null)
                    onRechargeTimeChangesLong.Invoke(rechargeTime);

                if (onRechargeTimeChangesLongLong != null)
                    onRechargeTimeChangesLongLong.Invoke(rechargeTime, curRechargeTimeNeeded);
            }
        }

        public long RechargeTimeNeeded() 
        {
            return rechargeTimeNeeded;
        }
        //Event
        public UnityEvent onMaxEnergy;
        public UnityEvent onNotMaxEnergy;

        public UnityEvent onRechargeTimeChanges;
        public UnityEvent<long> onRechargeTimeChangesLong;
        public UnityEvent<long , long> onRechargeTimeChangesLongLong;


        //Recharge for Gem
        public long rechargePricePerEnergy; // Harga per nyawa
        public GameObject canvasRechargeEnergy;
        public readonly string ENERGY = "ENERGY";
        public readonly string RECHARGE_ENERGY_TIME = "RECHARGE_ENERGY_TIME";

        private void Awake() 
        {
            I = this;
            // Loads in Awake so that other scripts' Start sees the saved values. Loading goes
            // through the setters, so their events fire here.
            LoadGame();
        }

        // Start is called before the first frame update
        void Start()
        {
            SaveManager.I.onSave.AddListener(SaveGame);

            RealTimeManager.I.onRealGameTimeChanges.AddListener(AddRechargeTime);
        }

        private void OnDestroy()
        {
            RealTimeManager.I.onRealGameTimeChanges.RemoveListener(AddRechargeTime);
        }

        public void LoadGame() 
        {
            print(string.Format("Hasil load energy {0}" ,ES3.Load<long>(ENERGY, 5)));
            Energy = ES3.Load<long>(ENERGY, 5);

            // Loaded after Energy. A saved time at or above the needed amount adds one energy
            // right away.
            RechargeTime = ES3.Load<long>(RECHARGE_ENERGY_TIME, 0);
        }

        public void SaveGame() 
        {
            ES3.Save<long>(ENERGY, Energy);
            ES3.Save<long>(RECHARGE_ENERGY_TIME, RechargeTime);
        }

        public void OpenCanvasRechargeEnergy() 
        {
            canvasRechargeEnergy.SetActive(true);
        }

        public long GetRechargePrice() 
        {
            // For example, a cap of 5, energy of 2 and a price of 10 per energy give 30. The price
            // is 0 when energy is full.
            return (GetEnergyCap() - Energy) * rechargePricePerEnergy;
        }

        public void AddRechargeTime()
        {
            RechargeTime += 1;
        }

        public void CalculateEnergyIncreaseOfflineReward(long offlineTimeAmount) 
        {
            long curEnergyCapLong = GetEnergyCap();

            // Each offline unit counts as one recharge tick. The loop stops once energy is full,
            // and any remaining offline time is dropped.
            for (; offlineTimeAmount > 0; offlineTimeAmount--) 
            {
                if (Energy >= curEnergyCapLong)
                {
                    print("Energy Uda penuh");
                    return;
                }
                RechargeTime += 1;
            }
        }


    }

}
