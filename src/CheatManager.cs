/*
 * Empty component with no members or behaviour of its own.
 */
using UnityEngine;

namespace CyneTro
{
    public class CheatManager : MonoBehaviour
    {
    }
}
