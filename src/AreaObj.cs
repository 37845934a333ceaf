/*
 * Scene object for one area. In Awake it initializes every EnemySpawner among its children, and in
 * Start it subscribes to AreaManager.onSetCurArea and syncs once with the current area. Activation
 * toggles objsEnableOnActivate, and its spawners keep allActiveEnemies up to date.
 */
using System.Collections.Generic;
using FMODUnity;
using FMOD.Studio;
using UnityEngine;
using Random = UnityEngine.Random;

namespace CyneTro
{
    public class AreaObj : MonoBehaviour
    {
        public AreaSo areaSo;
        public EnemySpawner[] enemySpawners;
        public GameObject wallBlocker;

        public bool isAreaActivate;

        /// <summary>
        /// The setter reapplies SetActiveArray even when the value is unchanged.
        /// </summary>
        public bool IsAreaActivate
        {
            get { return isAreaActivate; }
            set
            {
                isAreaActivate = value;
                UtilityCode.SetActiveArray(objsEnableOnActivate, isAreaActivate);
            }
        }

        public GameObject[] objsEnableOnActivate;
        /// <summary>
        /// EnemySpawner adds an enemy on respawn and removes it on death. GetAllEnemies returns
        /// this same list object.
        /// </summary>
        public List<EnemyController> allActiveEnemies;
        public List<EnemyController> GetAllEnemies()
        {
            return allActiveEnemies;
        }

        void Awake()
        {
            InitEnemySpawners();
        }

        void Start()
        {
            AreaManager.I.onSetCurArea.AddListener(OnSetCurArea);
            // AreaManager entered the default area in its Awake, before this listener was added.
            OnSetCurArea(AreaManager.I.curAreaData.areaSo);
        }

        void OnDestroy()
        {
            // Unsubscribes so the manager's event stops calling into a destroyed AreaObj.
            AreaManager.I.onSetCurArea.RemoveListener(OnSetCurArea);

        }

        //INITS
        public void InitEnemySpawners()
        {
            // The true argument includes spawners on inactive children.
            enemySpawners = GetComponentsInChildren<EnemySpawner>(true);
            
            foreach (EnemySpawner enemySpawner in enemySpawners)
            {
                enemySpawner.Init(this);
            }
        }

        //EVENTS
        public void OnSetCurArea(AreaSo areaSo)
        {
            // Areas are matched by id, not by asset reference.
            if (areaSo.id == this.areaSo.id)
            {
                IsAreaActivate = true;
                AreaManager.I.curAreaobj = this; //give curareaobj a value early to make sure onareaactivate can be called when area unlocked for the first time
            }
            else
            {
                IsAreaActivate = false;
            }
        }
    }
}
