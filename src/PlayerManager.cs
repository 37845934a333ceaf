/*
 * Gives global access to the player: it stores a freeze flag that PlayerMovement checks every
 * frame and the PlayerInteract found in its children.
 */
using UnityEngine;

namespace CyneTro
{
    public class PlayerManager : MonoBehaviour
    {
        public static PlayerManager I;
        [HideInInspector] public PlayerInteract playerInteract;
        public bool playerFreeze;

        private void Awake()
        {
            I = this;
            playerInteract = GetComponentInChildren<PlayerInteract>();
        }

        public void PlayerFreeze(bool playerFreeze)
        {
            this.playerFreeze = playerFreeze;
        }
    }
}
