/*
 * Speaker asset for dialogue, with a player flag and colours for the name and the message.
 */
using UnityEngine;

namespace CyneTro
{
    [CreateAssetMenu(menuName = "Dialogue Actor SO")]
    public class DialogueActorSo : BaseSo
    {
        public bool isPlayer;
        public Color32 nameColor;
        public Color32 messageColor;
    }
}
