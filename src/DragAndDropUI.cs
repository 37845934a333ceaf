/*
 * Lets a UI element be dragged with the pointer and always snaps it back to where it sat when
 * Awake ran. Begin drag enlarges it and stops it blocking raycasts. Each drag event moves it by
 * the pointer delta in canvas units. End drag restores scale, raycasts and position. Subclasses
 * can override any handler, and the two UnityEvents fire at the start and end of a drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using UnityEngine.Events;
using MEC;

namespace CyneTro
{
    [RequireComponent(typeof(CanvasGroup))]
    public class DragAndDropUI : MonoBehaviour,IPointerDownHandler, IBeginDragHandler, IEndDragHandler, IDragHandler 
    {
        private Canvas canvas;
        private RectTransform rectTransform;

        protected CanvasGroup canvasGroup;

        public Vector3 defaultPos;
        public Vector3 defaultScale = Vector3.one;
        public Vector3 onDragScale = new Vector3(1.2f, 1.2f, 1.2f);

        public UnityEvent onBeginDrag;
        public UnityEvent onEndDrag;

        protected virtual void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
            // The nearest parent Canvas supplies the scale factor that OnDrag needs to turn screen
            // movement into canvas units.
            canvas = GetComponentInParent<Canvas>();
            canvasGroup = GetComponent<CanvasGroup>();

            // The return position is captured once, so any later change to anchoredPosition
            // outside a drag is undone by the next end drag.
            defaultPos = rectTransform.anchoredPosition;
        }

        #region DRAG

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            // Listeners run before the scale and raycast changes are applied.
            onBeginDrag?.Invoke();

            transform.localScale = onDragScale;
            // With raycasts off, the pointer passes through the dragged element to whatever lies
            // beneath it, such as a drop target.
            canvasGroup.blocksRaycasts = false;

            print("on begin drag");
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            // The delta is in screen pixels, so it is divided by the canvas scale. For example, a
            // 20 px move at scale factor 2 moves the element 10 units.
            rectTransform.anchoredPosition += eventData.delta / canvas.scaleFactor;
            
            print("on drag");
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            onEndDrag?.Invoke();

            transform.localScale = defaultScale;
            canvasGroup.blocksRaycasts = true;

            // The element always returns home; any drop handling has to come from the onEndDrag
            // listeners or an override.
            rectTransform.anchoredPosition = defaultPos;
            
            print("on end drag");
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            print("on pointer down");
        }


        #endregion

    }
}
