/*
 * At Start, clears gridParent and spawns gridXAmount × gridYAmount copies of the prefab as a flat
 * layout of cells.
 */
using UnityEngine;

namespace CyneTro
{
    public class GridController : MonoBehaviour
    {
        public GameObject gridPrefab;
        public Transform gridParent;
        public int gridXAmount;
        public int gridYAmount;
        public float posOffsetX;
        public float posOffsetY;

        public float gridScale = 1;

        void Start()
        {
            SpawnGrid();
        }

        public void SpawnGrid()
        {
            foreach (Transform child in gridParent)
            {
                // Destroy is deferred, so the old children stay until the end of the frame
                // alongside the new cells.
                Destroy(child.gameObject);
            }

            for (int i = 0; i < gridXAmount; i++)
            {
                for (int j = 0; j < gridYAmount; j++)
                {
                    GameObject grid = Instantiate(gridPrefab, gridParent);
                    grid.gameObject.name = $"Grid {i}, {j}";
                    grid.transform.localScale = Vector3.one * gridScale;
                    // i steps along +X and j along −Z in the parent's local space. For example,
                    // with offsets 2 and 3, cell (1, 2) lands at (2, 0, -6).
                    grid.transform.localPosition = new Vector3(i * posOffsetX, 0, j * -posOffsetY);
                }
            }
        }
    }
}
