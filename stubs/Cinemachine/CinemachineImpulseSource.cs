// Stand-in for Cinemachine's CinemachineImpulseSource: records the impulses generated (count and last force); nothing shakes.
using UnityEngine;

namespace Unity.Cinemachine
{
    public class CinemachineImpulseSource : MonoBehaviour
    {
        public int ImpulseCount { get; private set; }
        public float LastForce { get; private set; }

        public void GenerateImpulse(float force)
        {
            ImpulseCount++;
            LastForce = force;
        }
    }
}
