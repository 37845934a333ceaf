// Stand-in for Unity's UI ScrollRect: the serialized viewport reference (no scrolling physics).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] RectTransform m_Viewport;
        public RectTransform viewport { get => m_Viewport; set => m_Viewport = value; }
    }
}
