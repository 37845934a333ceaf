// Stand-in for Unity's UI Selectable: the interactable flag, combined with enclosing CanvasGroups as Unity does.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }

        // Unity: a parent CanvasGroup with interactable off makes every Selectable below it non-interactable.
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (var t = transform; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>()) if (g.enabled && !g.interactable) return false;
            return true;
        }

        // Host API: true when a player's tap or drag would reach and work this control: active and enabled,
        // interactable, and no enclosing CanvasGroup with blocksRaycasts off.
        public bool AcceptsInput()
        {
            if (!isActiveAndEnabled || !IsInteractable()) return false;
            for (var t = transform; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>()) if (g.enabled && !g.blocksRaycasts) return false;
            return true;
        }
    }
}
