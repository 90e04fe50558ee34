// Part of the stand-in for Unity's engine: Object.Instantiate's copy, done the way the engine's serializer copies a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const int MaxDepth = 10;
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            Component sourceComponent = original as Component;
            if (sourceComponent != null)
                source = sourceComponent.gameObject;
            if (source == null)
            {
                Object copy = original.CloneShallow();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<GameObject> created = new List<GameObject>();
            GameObject root = CloneTree(source, map, created);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
            root.name = source.name + "(Clone)";

            Transform t = root.transform;
            t.position = position ?? source.transform.position;
            t.rotation = rotation ?? source.transform.rotation;

            foreach (GameObject go in created)
                EngineHost.AddObject(go);
            EngineHost.RefreshHierarchy(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<GameObject> created)
        {
            Transform sourceTransform = source.transform;
            Transform t = (Transform)Activator.CreateInstance(sourceTransform.GetType(), true);
            GameObject go = new GameObject(source.name, t);
            go.tag = source.tag;
            go.SetActiveRaw(source.activeSelf);
            map[source] = go;
            map[sourceTransform] = t;
            created.Add(go);
            foreach (Component c in source.components)
            {
                if (c == sourceTransform || c.destroyed)
                    continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in sourceTransform.children)
                CloneTree(child.gameObject, map, created).transform.SetParentRaw(t);
            return go;
        }

        // Serialized fields: public or [SerializeField], not [NonSerialized], static, readonly or const.
        static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> list;
            if (fieldCache.TryGetValue(type, out list))
                return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
                        continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
                        continue;
                    if (!Serializable(f.FieldType, true))
                        continue;
                    list.Add(f);
                }
            }
            fieldCache[type] = list;
            return list;
        }

        static bool Simple(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal);
        }

        static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        static bool Serializable(Type t, bool allowCollection)
        {
            if (Simple(t) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsArray)
                return allowCollection && t.GetArrayRank() == 1 && Serializable(t.GetElementType(), false);
            if (IsList(t))
                return allowCollection && Serializable(t.GetGenericArguments()[0], false);
            // Any struct counts as serializable here, with or without [Serializable]. Unity copies
            // only its own structs and structs marked [Serializable].
            if (t.IsValueType)
                return !t.IsGenericTypeDefinition;
            return t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && t.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
        }

        static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(type))
                f.SetValue(target, CloneValue(f.GetValue(source), f.FieldType, map, depth));
        }

        static object CloneValue(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null in the copy here. Unity's serializer does not keep null for
            // arrays, lists or serializable classes and gives the copy an empty one in its place.
            if (value == null || Simple(type))
                return value;
            Object unityObject = value as Object;
            if (unityObject != null)
            {
                Object clone;
                return map.TryGetValue(unityObject, out clone) ? clone : value;
            }
            if (type.IsArray)
            {
                Array source = (Array)value;
                Type element = type.GetElementType();
                Array copy = Array.CreateInstance(element, source.Length);
                for (int i = 0; i < source.Length; i++)
                    copy.SetValue(CloneValue(source.GetValue(i), element, map, depth), i);
                return copy;
            }
            if (IsList(type))
            {
                Type element = type.GetGenericArguments()[0];
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    copy.Add(CloneValue(item, element, map, depth));
                return copy;
            }
            if (type.IsValueType)
            {
                // value is already a boxed copy; only its references need mending.
                if (type.Namespace != "UnityEngine")
                    CopyFields(value, value, type, map, depth + 1);
                return value;
            }
            if (depth >= MaxDepth)
                return null;
            object instance = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, instance, type, map, depth + 1);
            return instance;
        }
    }
}
