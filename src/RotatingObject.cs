/*
 * Spins rotateTransform every frame at speedRot times a per-axis direction, using either
 * rotDirection or a direction rolled once in Start. The speed can also be rolled once in Start
 * from speedRotRandom.
 */
using UnityEngine;

namespace CyneTro
{
    public class RotatingObject : MonoBehaviour
    {
        public Transform rotateTransform;
        public float speedRot;
        public bool useRandomSpeed;
        public Vector2 speedRotRandom;
        public Vector3 rotDirection;
        public bool randomRotation;
        public Vector2 randomXRot;
        public Vector2 randomYRot;
        public Vector2 randomZRot;
        public Vector3 randomRotDirection;

        public void SetSpeedRot(float speedRot)
        {
            this.speedRot = speedRot;
        }

        void Start()
        {
            if (useRandomSpeed)
            {
                // The float overload of Random.Range includes both ends, with x as the minimum and
                // y as the maximum.
                speedRot = Random.Range(speedRotRandom.x, speedRotRandom.y);
            }

            // Rolled even when randomRotation is off, so turning randomRotation on later uses this
            // fixed vector.
            randomRotDirection = new Vector3(Random.Range(randomXRot.x, randomXRot.y), Random.Range(randomYRot.x, randomYRot.y), Random.Range(randomZRot.x, randomZRot.y));
        }

        void LateUpdate()
        {
            if (randomRotation)
            {
                // Rotate takes Euler degrees in local space by default. For example, direction
                // (0,1,0) at speed 90 turns the object 90° per second around its local Y.
                rotateTransform.Rotate(randomRotDirection * speedRot * Time.deltaTime);
            }
            else
            {
                rotateTransform.Rotate(rotDirection * speedRot * Time.deltaTime);
            }
        }
    }
}
