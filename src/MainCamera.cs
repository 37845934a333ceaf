/*
 * Exposes the camera and the Cinemachine impulse source on the same GameObject through a static
 * instance, so other code can shake the view with one ShakeCam call.
 */
using Unity.Cinemachine;
using UnityEngine;

namespace CyneTro
{
    public class MainCamera : MonoBehaviour
    {
		[HideInInspector] public Camera cam;
		public static MainCamera I;

		CinemachineImpulseSource impulseSource;

		private void Awake()
		{
			I = this;
			cam = GetComponent<Camera>();
			impulseSource = GetComponent<CinemachineImpulseSource>();
		}

		public void ShakeCam(float strenght)
		{
			impulseSource.GenerateImpulse(strenght);
		}
	}
}
