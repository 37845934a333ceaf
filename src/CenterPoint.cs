/*
 * Gives a reference point for this object: the assigned centerPointTransform, or this object's own
 * transform when none is set.
 */
using UnityEngine;

namespace CyneTro
{
    public class CenterPoint : MonoBehaviour
    {


        public Transform centerPointTransform;

        public Transform CenterPointTransform
        {
            get
            {
                // Unity's bool conversion also treats a destroyed Transform as unset.
                if (!centerPointTransform)
                {
                    return transform;
                }
                else
                {
                    return centerPointTransform;
                }

            }
        }
    }
}
