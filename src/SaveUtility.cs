/*
 * Calls SaveManager.SaveAll, then raises onSaveClick, so listeners run only after the save call
 * returns.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CyneTro
{
    public class SaveUtility : MonoBehaviour
    {
        public UnityEvent onSaveClick;
        public void OnSaveClick()
        {
            SaveManager.I.SaveAll();
            onSaveClick?.Invoke();
        }
    }
}
