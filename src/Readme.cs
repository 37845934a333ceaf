/*
 * Asset holding an icon, a title, a layout flag and a list of text sections, each with an optional
 * link.
 */
using UnityEngine;

// This stores information 
public class Readme : ScriptableObject {
    public Texture2D icon;
    public string title;
    public Section[] sections;
    public bool loadedLayout;

    [System.Serializable]
    public class Section {
        public string heading, text, linkText, url;
    }
}
