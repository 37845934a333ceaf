// Stand-in for Odin Inspector's SerializedScriptableObject: a plain ScriptableObject (the host fills its fields in code).
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public abstract class SerializedScriptableObject : ScriptableObject { }
}
