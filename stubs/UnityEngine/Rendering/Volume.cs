// Stand-in for URP's Volume and VolumeProfile: the weight and profile are recorded; nothing is rendered.
namespace UnityEngine.Rendering
{
    public class VolumeProfile : ScriptableObject { }

    public class Volume : MonoBehaviour
    {
        [Range(0f, 1f)] public float weight = 1f;
        public VolumeProfile sharedProfile;
        VolumeProfile instance;

        // Like Unity: reading profile gives this volume's own copy of the shared profile (a new one when none is set).
        public VolumeProfile profile
        {
            get
            {
                if (instance == null) instance = sharedProfile != null ? Instantiate(sharedProfile) : ScriptableObject.CreateInstance<VolumeProfile>();
                return instance;
            }
            set => instance = value;
        }
    }
}
