/*
 * Enemy prefab component. In Awake it fills its name and difficulty UI from enemySo, sets the
 * health component's maximum, and hides its canvas until EnableCanvas shows it. Because this runs
 * on instantiation, enemySo must already be set on the prefab.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyneTro
{
    public class EnemyController : MonoBehaviour
    {
        public EnemySo enemySo;

        public TextMeshProUGUI enemyNameText;
        public TextMeshProUGUI enemyDifText;
        public Image enemyDifBg;
        public Image enemyDifIcon;

        public GameObject canvasEnemy;
        public BaseHealth baseHealth;

        void Awake()
        {
            Init();
        }

        public void Init()
        {
            enemyNameText.text = enemySo.nameText.StringText;
            enemyDifText.text = enemySo.enemyDifficultySo.nameText.StringText;
            enemyDifBg.color = enemySo.enemyDifficultySo.colorMood;
            enemyDifIcon.sprite = enemySo.enemyDifficultySo.icon;
            
            // Bosses get five times the asset HP, so hp 200 gives maxHealth 1000. Other types use
            // hp as it is.
            if (enemySo.enemyDifficultySo.enemyType == EnemyType.BOSS)
            {
                baseHealth.maxHealth = enemySo.hp * 5;
            }
            else
            {
                baseHealth.maxHealth = enemySo.hp;
            }
            
            canvasEnemy.SetActive(false); //canvas initial false
        }

        public void EnableCanvas(bool enable)
        {
            canvasEnemy.SetActive(enable);
        }
    }
}
