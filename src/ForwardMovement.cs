/*
 * Moves the object along its own forward axis at movementSpeed units per second, in world space.
 */
using UnityEngine;

namespace CyneTro
{
    public class ForwardMovement : MonoBehaviour
    {
        public float movementSpeed;

        void Update()
        {
            transform.Translate(transform.forward * movementSpeed * Time.deltaTime, Space.World);
        }
    }   
}
