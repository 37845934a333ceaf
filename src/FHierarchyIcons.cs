using System;
using UnityEngine;

#if UNITY_EDITOR
[UnityEditor.InitializeOnLoad]
#endif
public class FHierarchyIcons
{
    static FHierarchyIcons()
    {
#if UNITY_EDITOR
        UnityEditor.EditorApplication.hierarchyWindowItemOnGUI += delegate(int instanceId, Rect selectionRect)
            {
                EvaluateIcons(instanceId, selectionRect);
            };
#endif
    }
    //============================================================

    private static void EvaluateIcons(int instanceId, Rect selectionRect)
    {
#if UNITY_EDITOR
        UnityEngine.Object obj = UnityEditor.EditorUtility.InstanceIDToObject(instanceId);
        if (obj is GameObject)
        {
            GameObject go = (GameObject)obj;
            Component[] components = go.GetComponents<Component>();
            Rect r = new Rect(selectionRect);
            r.x = r.xMax - 16f;
            r.width = 16f;

            if (go.tag == "EditorOnly") DrawIcon("Tag Icon", r);

            if (components.Length < 2)//we use the rest of method to process components, so if there are none or if there is only transform
            {
                DrawIcon("Empty Icon", r);
            }
            else foreach (Component comp in components)
                {
                    if (comp is Transform)
                    {
                        string prefKey = "FHierarchyIcons-ShowTransformIcon";
                        Transform trans = (Transform)comp;
                        if (UnityEditor.EditorPrefs.GetInt(prefKey, 0) == 1)
                        {
                            if (trans.position != Vector3.zero || trans.eulerAngles != Vector3.zero) DrawIcon("Moved Transform Icon", r);
                            else if (trans.localScale != new Vector3(1f, 1f, 1f)) DrawIcon("Scaled Transform Icon", r);
                        }
                    }
                    else
                    if (comp is Camera) DrawIcon("Camera Icon", r);
                    else
                    if (comp is Light) DrawIcon("Light Icon", r);
                    else
                    if (comp is ParticleSystem) DrawIcon("Particles Icon", r);
                    else
                    if (comp is Renderer) DrawIcon("Mesh Icon", r);
                    else
                    if (comp is AudioSource) DrawIcon("Audio Icon", r);
                    else DrawIcon("Script Icon", r);
                }
        }
#endif
    }

    //============================================================

    private static void DrawIcon(string texName, Rect rect)
    {
#if UNITY_EDITOR
        Rect iconRect = new Rect(rect);
        iconRect.width = 16;
        iconRect.height = 16;
        GUI.DrawTexture(iconRect, GetTex(texName));
#endif
    }

    private static Texture2D GetTex(string name)
    {
#if UNITY_EDITOR
        Texture2D tex = (Texture2D)Resources.Load(HierarchyIconsData.ResourcesPath + name);
        if (tex == null) tex = (Texture2D)Resources.Load(HierarchyIconsData.EditorPath + name);//for backwards compatibility
        return tex;
#else
        return null;
#endif
    }
}
