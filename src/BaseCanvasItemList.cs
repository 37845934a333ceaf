/*
 * Fills a UI list with one item prefab instance per element of a collection, after clearing the
 * old children, and passes sort requests on to a ParentItemList on the same parent. Elements that
 * are a BaseItemSo or a BaseItemData get initialised. Any other element still gets a prefab
 * instance, but it is left uninitialised.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyneTro
{
    public class BaseCanvasItemList : MonoBehaviour
    {
        public Transform itemParent;
        public BaseItemUI itemPrefab;

        protected virtual void Awake()
        {

        }
        public void EditorDestroyChild()
        {
            UtilityCode.DestroyChildImmediate(itemParent);

        }

        public virtual void DestroyChild()
        {
            UtilityCode.DestroyChild(itemParent);
        }

        public virtual void Init()
        {

            DestroyChild();
        }

        /// <summary>
        /// Each prefab is checked for BaseItemSo first, so an element that matched both types would
        /// use the definition overload.
        /// </summary>
        public virtual void Init(IEnumerable<object> collection)
        {
            DestroyChild();

            foreach (var item in collection)
            {
                var newPrefab = Instantiate(itemPrefab, itemParent);

                if (item is BaseItemSo baseItemSo)
                {
                    newPrefab.Init(baseItemSo);
                }
                else if (item is BaseItemData baseItemData)
                {
                    newPrefab.Init(baseItemData);
                }
            }
        }

        /// <summary>
        /// Does nothing when itemParent has no ParentItemList component.
        /// </summary>
        public void SortItem(SortType sortType)
        {
            if (itemParent.GetComponent<ParentItemList>())
            {
                itemParent.GetComponent<ParentItemList>().SortItem(sortType);
            }
        }
        
    }

}
