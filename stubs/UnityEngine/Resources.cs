// Stand-in for Unity's UnityEngine.Resources (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        // The asset registered under that path (EngineHost.RegisterResource), or null.
        public static T Load<T>(string path) where T : Object
        {
            return EngineHost.LoadResource(path) as T;
        }

        // Every object of that type: scene objects, inactive ones and prefab assets, and registered resources.
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (Object o in EngineHost.AllObjects())
                if (type.IsInstanceOfType(o))
                    found.Add(o);
            return Object.ToArray(type, found);
        }
    }
}
