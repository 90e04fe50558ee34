// Part of the stand-in for Unity's engine: finds and calls script messages by name (Update, SendMessage, Invoke...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), List<MethodInfo>> cache = new Dictionary<(Type, string), List<MethodInfo>>();

        // Every method of that name on the script's class and its bases, private too, overrides once.
        internal static List<MethodInfo> Find(Type type, string name)
        {
            List<MethodInfo> list;
            if (cache.TryGetValue((type, name), out list))
                return list;
            list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                        continue;
                    if (m.GetBaseDefinition() != m && list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
                        continue;
                    if (list.Exists(x => SameParameters(x, m)))
                        continue;
                    list.Add(m);
                }
            }
            cache[(type, name)] = list;
            return list;
        }

        static bool SameParameters(MethodInfo a, MethodInfo b)
        {
            ParameterInfo[] pa = a.GetParameters();
            ParameterInfo[] pb = b.GetParameters();
            if (pa.Length != pb.Length)
                return false;
            for (int i = 0; i < pa.Length; i++)
                if (pa[i].ParameterType != pb[i].ParameterType)
                    return false;
            return true;
        }

        static bool Fits(Type parameter, object arg)
        {
            if (arg == null)
                return !parameter.IsValueType || Nullable.GetUnderlyingType(parameter) != null;
            return parameter.IsInstanceOfType(arg);
        }

        // Whether the first parameters take these arguments.
        internal static bool Fits(ParameterInfo[] declared, object[] args)
        {
            for (int i = 0; i < args.Length; i++)
                if (!Fits(declared[i].ParameterType, args[i]))
                    return false;
            return true;
        }

        // The method a message reaches: with an argument, the one-parameter form that takes it, else the one without parameters.
        internal static MethodInfo Resolve(Type type, string name, object arg, bool hasArg)
        {
            MethodInfo none = null;
            foreach (MethodInfo m in Find(type, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (hasArg && ps.Length == 1 && Fits(ps[0].ParameterType, arg))
                    return m;
                if (ps.Length == 0 && none == null)
                    none = m;
            }
            return none;
        }

        // Calls the message; an exception is logged and swallowed like the engine does.
        internal static void Call(MonoBehaviour target, string name, object arg, bool hasArg)
        {
            MethodInfo m = Resolve(target.GetType(), name, arg, hasArg);
            if (m != null)
                Invoke(target, m, m.GetParameters().Length == 1 ? new object[] { arg } : null);
        }

        internal static object Invoke(MonoBehaviour target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            return null;
        }

        // A loop message (Awake, Start, Update...): a Start that returns IEnumerator runs as a coroutine.
        internal static void Loop(MonoBehaviour target, string name)
        {
            MethodInfo m = Resolve(target.GetType(), name, null, false);
            if (m == null)
                return;
            IEnumerator routine = Invoke(target, m, null) as IEnumerator;
            if (routine != null)
                target.StartCoroutine(routine);
        }
    }
}
