// Stand-in for Unity's UnityEngine.Animator (engine not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }

        // A trigger stays set (no state machine consumes it here); GetBool reads it.
        public void SetTrigger(string name) { bools[name] = true; }
    }
}
