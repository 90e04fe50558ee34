// Stand-in for Unity's UnityEngine.SerializeField attribute (engine not available here).
using System;

namespace UnityEngine
{
    // Marks a private field as serialized, so Instantiate copies it.
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
