/*
 * Holds a pet database reference and makes the most recently awakened instance reachable through
 * the static I.
 */
using UnityEngine;

namespace CyneTro
{
    public class GachaPetManager : MonoBehaviour
    {
        public static GachaPetManager I;
        public BaseDatabaseSo databasePetSo;

        void Awake()
        {
            I = this;
        }

        public void DoGachaPet()
        {

        }
    }
}
