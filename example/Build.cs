// The example's part of the editor: small helpers that build scene objects, UI and assets in code.
using System;
using CyneTro;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Creates scene objects, UI elements and assets in code; an object made with active false is
/// switched off right after creation, so components that Add or Ui&lt;T&gt; attach afterwards wait
/// for activation before Awake runs.
/// </summary>
static class Build
{
    public static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        var g = new GameObject(name);
        // SetParent with worldPositionStays false keeps the new object's local position, rotation
        // and scale instead of converting its world transform.
        if (parent != null) g.transform.SetParent(parent, false);
        if (!active) g.SetActive(false);
        return g;
    }

    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component => Go(name, parent, active).AddComponent<T>();

    public static GameObject Ui(string name, Transform parent = null, bool active = true)
    {
        // Passing typeof(RectTransform) to the constructor gives the object a RectTransform in
        // place of a plain Transform, which UI components need.
        var g = new GameObject(name, typeof(RectTransform));
        if (parent != null) g.transform.SetParent(parent, false);
        if (!active) g.SetActive(false);
        return g;
    }

    public static T Ui<T>(string name, Transform parent = null, bool active = true) where T : Component => Ui(name, parent, active).AddComponent<T>();

    public static TextMeshProUGUI Text(Transform parent, string name, string text = "")
    {
        var t = Ui<TextMeshProUGUI>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>A button with a label; the click is wired as the inspector would (no argument when arg is null).</summary>
    public static Button Button(Transform parent, string name, string label, UnityEngine.Object target = null, string method = null, object arg = null, bool active = true)
    {
        var b = Ui<Button>(name, parent, active);
        b.gameObject.AddComponent<Image>();
        if (label != null) Text(b.transform, "Label", label);
        // Without a target no listener is added, and the click is left for the caller to wire.
        if (target != null) b.onClick.AddPersistentListener(target, method, arg);
        return b;
    }

    public static void Wire(UnityEventBase ev, UnityEngine.Object target, string method) => ev.AddPersistentListener(target, method);
    public static void Wire(UnityEventBase ev, UnityEngine.Object target, string method, object arg) => ev.AddPersistentListener(target, method, arg);

    public static T So<T>(string name, Action<T> init = null) where T : ScriptableObject
    {
        var so = ScriptableObject.CreateInstance<T>();
        so.name = name;
        // init runs after the name is set, so it can read or overwrite it.
        init?.Invoke(so);
        return so;
    }

    public static StringTextLoc Str(string text) => new StringTextLoc(text);

    public static Sprite Sprite(string name)
    {
        // Each sprite gets its own blank 4 by 4 texture, with the pivot at its centre.
        var s = UnityEngine.Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }

    public static AudioClip Clip(string name, float length = 0.5f) => AudioClip.Create(name, length);
}
