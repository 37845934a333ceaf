/*
 * Declares a component whose Start and Update hooks run no code.
 */
using UnityEngine;

namespace CyneTro
{
    public class DisableOnNonDevBuild : MonoBehaviour
    {
        private void Start()
        {
        }

        private void Update()
        {
        }
    }
}
