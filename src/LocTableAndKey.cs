/*
 * Serializable pair of strings, locTable and locKey, that Unity stores with the object that owns
 * it.
 */
using UnityEngine;

namespace CyneTro
{
    [System.Serializable]
    public class LocTableAndKey
    {
        public string locTable;

        public string locKey;
    }
}
