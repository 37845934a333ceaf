/*
 * Serializable holder of one locTable string and a list of locKeys strings, stored by Unity with
 * the object that owns it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyneTro
{
    [System.Serializable]
    public class LocTableAndKeys
    {
        public string locTable;

        public List<string> locKeys;
    }
}
