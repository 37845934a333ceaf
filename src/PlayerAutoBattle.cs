/*
 * Player MonoBehaviour that declares a private PlayerMovement field alongside Unity's Start and
 * Update callbacks.
 */
using System;
using Random = UnityEngine.Random;
using UnityEngine;

namespace CyneTro {
    public class PlayerAutoBattle : MonoBehaviour
    {
        PlayerMovement playerMovement;
        void Start()
        {
            
        }
        void Update()
        {
            
        }
    }
}
