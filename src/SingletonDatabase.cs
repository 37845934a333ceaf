/*
 * Publishes this component as the static Instance in Awake; the last instance to wake overwrites
 * any earlier ones.
 */
using UnityEngine;

namespace CyneTro
{
    public class SingletonDatabase : MonoBehaviour
    {
        public static SingletonDatabase Instance;
        public BaseDatabaseSo databaseSo;

        private void Awake()
        {
            Instance = this;
        }
    }
}
