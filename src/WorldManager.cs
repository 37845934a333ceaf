/*
 * Unity component whose Start and Update callbacks are both empty.
 */
using UnityEngine;

namespace CyneTro
{
    public class WorldManager : MonoBehaviour
    {
        private void Start()
        {
        }

        private void Update()
        {
        }
    }
}
