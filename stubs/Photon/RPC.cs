// Stand-in for Unity's legacy UnityEngine.RPC attribute (marks the RPC methods PUN classic calls).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Method)]
    public class RPC : Attribute
    {
    }
}
