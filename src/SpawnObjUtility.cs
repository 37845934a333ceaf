/*
 * Instantiates a prefab either at this object's position with no rotation, or as a child of a
 * given or configured parent.
 */
using UnityEngine;
namespace CyneTro
{
    public class SpawnObjUtility : MonoBehaviour
    {
        public GameObject obj;
        public Transform parent;
        public void SpawnObj() => Instantiate(obj, transform.position, Quaternion.identity);

        public void SpawnObj(GameObject obj)
        {
            Instantiate(obj, transform.position, Quaternion.identity);
        }

        public void SpawnObjParent(GameObject obj)
        {
            // Uses the parent field; the overload below takes the parent as an argument instead.
            Instantiate(obj, parent);
        }

        public void SpawnObjParent(GameObject obj, Transform parent)
        {
            Instantiate(obj, parent);
        }

    }
}
