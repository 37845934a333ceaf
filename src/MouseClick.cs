/*
 * On each left-button press, casts a ray from the main camera through the cursor and broadcasts
 * every GameObject hit through onMouseClick.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CyneTro
{
    public class MouseClick : MonoBehaviour
    {
        public static MouseClick I;

        public UnityEvent<GameObject[]> onMouseClick;

        void Awake()
        {
            I = this;
        }

        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                var objects = OnMouseClick();
                onMouseClick?.Invoke(objects);
            }
        }

        public GameObject[] OnMouseClick()
        {
            Vector3 mousePosition = Input.mousePosition;
            // Relies on MainCamera.I.cam being assigned.
            Ray ray = MainCamera.I.cam.ScreenPointToRay(mousePosition);

            // RaycastAll returns every hit along an unbounded ray, in no guaranteed order. When
            // nothing is hit, an empty array is still broadcast.
            RaycastHit[] hits = Physics.RaycastAll(ray);

            var lst = new System.Collections.Generic.List<GameObject>();

            foreach (var hit in hits)
            {
                lst.Add(hit.collider.gameObject);
            }
            
            return lst.ToArray();
        }
    }
}
