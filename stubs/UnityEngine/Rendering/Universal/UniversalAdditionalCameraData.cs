// Stand-in for URP's UniversalAdditionalCameraData and Camera.GetUniversalAdditionalCameraData(): records the
// camera's render settings (shadows, post-processing); nothing is rendered.
namespace UnityEngine.Rendering.Universal
{
    public class UniversalAdditionalCameraData : MonoBehaviour
    {
        [SerializeField] bool m_RenderShadows = true;
        [SerializeField] bool m_RenderPostProcessing;

        public bool renderShadows { get => m_RenderShadows; set => m_RenderShadows = value; }
        public bool renderPostProcessing { get => m_RenderPostProcessing; set => m_RenderPostProcessing = value; }
    }

    public static class CameraExtensions
    {
        public static UniversalAdditionalCameraData GetUniversalAdditionalCameraData(this Camera camera)
        {
            var data = camera.gameObject.GetComponent<UniversalAdditionalCameraData>();
            if (data == null) data = camera.gameObject.AddComponent<UniversalAdditionalCameraData>();
            return data;
        }
    }
}
