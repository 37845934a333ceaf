// Stand-in for FImpossible's FLookAnimator (head look-at): the game only looks the component up; it does nothing here.
using UnityEngine;

namespace FIMSpace.FLook
{
    public class FLookAnimator : MonoBehaviour { }
}
