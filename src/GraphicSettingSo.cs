/*
 * Graphics preset asset: its index and type, switches for post-processing, shadows and fog, and a
 * quality-settings index.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

namespace CyneTro
{
    [CreateAssetMenu(menuName = "Setting/Graphic Setting So")]
    public class GraphicSettingSo : BaseSo
    {
        public int graphicSettingIndex;
        public GraphicSettingType graphicSettingType;
        public bool usePostProcessing;
        public bool useShadow;
        public bool useFog;
        public int qualitySettingIndex;
    }
}
