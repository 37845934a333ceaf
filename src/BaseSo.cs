/*
 * Common base for game assets: the id the managers use as a dictionary key, a localized name and
 * description, and an icon.
 */
using UnityEngine;
using Sirenix.OdinInspector;

namespace CyneTro
{
    public class BaseSo : SerializedScriptableObject
    {
        public bool holdForNextUpdate;
        public string id;
        public StringTextLoc nameText;
        public StringTextLoc descText;
        public Sprite icon;
    }
}
