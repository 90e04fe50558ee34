// Stand-in for Unity's UnityEngine.HideInInspector attribute (engine not available here).
using System;

namespace UnityEngine
{
    // Editor-only marker: the field is still serialized.
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
