/*
 * One dialogue line: the speaker, a localized message, optional choices, and per-line presentation
 * settings. These include an animation name, a sound, camera and photo indices, and overrides for
 * the actor name and text colour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyneTro
{
    [Serializable]
    public class DialogueMatrix
    {
        public DialogueActorSo actorSo;
        public StringTextLoc messageText;
        public List<StringTextLoc> multipleChoicesText = new List<StringTextLoc>();
        public string animName;
        public bool hasMultipleChoice;
        public AudioClip dialogueSfx;
        public int camIndex;
        public int photoIndex;
        public bool hideActorName;
        public bool silhouetteSprite;
        public bool useOverrideTextColor;
        public bool useOverrideActorName;
        public string overrideActorName;
        public Color32 overrideTextColor;
    }
}
