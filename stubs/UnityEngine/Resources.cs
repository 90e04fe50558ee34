// Stand-in for Unity's UnityEngine.Resources (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        // The asset registered under that path (EngineHost.RegisterResource), or null.
        public static Object Load(string path)
        {
            return EngineHost.LoadResource(path);
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = EngineHost.LoadResource(path);
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        // Every object of that type: scene objects, inactive ones and prefab assets, and registered resources.
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (Object o in EngineHost.AllObjects())
                if (type.IsInstanceOfType(o))
                    found.Add(o);
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++)
                result.SetValue(found[i], i);
            return (Object[])result;
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return (T[])FindObjectsOfTypeAll(typeof(T));
        }

    }
}
