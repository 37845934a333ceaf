/*
 * Adds its GameObject once to UIManager's shared allPlayerHuds list on Start and removes it on
 * destroy, so UIManager.EnablePlayerHud can hide and restore it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyneTro
{
    public class HUDTag : MonoBehaviour
    {
        void Start()
        {
            var uiManager = UIManager.I;

            if (!uiManager.allPlayerHuds.Contains(gameObject))
            {
                uiManager.allPlayerHuds.Add(gameObject);
            }
        }

        void OnDestroy()
        {
            var uiManager = UIManager.I;

            uiManager.allPlayerHuds.Remove(gameObject);
        }
    }
}
