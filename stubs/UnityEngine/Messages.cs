// Stand-in for the Unity engine (message calls): finds a script's method by name, as Unity calls Awake,
// Update, OnTriggerEnter, SendMessage targets and coroutines started by name. An exception in a script
// is logged and the loop goes on, as in Unity.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static Dictionary<(Type, string), MethodInfo[]> sCache = new Dictionary<(Type, string), MethodInfo[]>();

        /// <summary>The methods of that name on the script's class and its bases, nearest first.</summary>
        private static MethodInfo[] Find(Type type, string name)
        {
            MethodInfo[] found;
            if (!sCache.TryGetValue((type, name), out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(Flags))
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                            list.Add(m);
                found = list.ToArray();
                sCache[(type, name)] = found;
            }
            return found;
        }

        /// <summary>Calls a message without an argument; false if the script has none of that name.</summary>
        public static bool Call(Component target, string name)
        {
            return Send(target, name, null, false);
        }

        /// <summary>Calls a message with one argument (or none, if the method takes none; with argOptional a
        /// one-parameter method without a value gets null).</summary>
        public static bool Send(Component target, string name, object value, bool argOptional)
        {
            MethodInfo m = Pick(target.GetType(), name, value, argOptional);
            if (m == null)
                return false;
            Run(target, m, value);
            return true;
        }

        /// <summary>Calls the method and gives back what it returned (for coroutines started by name).</summary>
        public static object Invoke(Component target, string name, object value)
        {
            MethodInfo m = Pick(target.GetType(), name, value, true);
            return m == null ? null : Run(target, m, value);
        }

        private static MethodInfo Pick(Type type, string name, object value, bool argOptional)
        {
            MethodInfo none = null;
            foreach (MethodInfo m in Find(type, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && (value != null ? ps[0].ParameterType.IsInstanceOfType(value) : argOptional))
                    return m;
                if (ps.Length == 0 && none == null)
                    none = m;
            }
            return none;
        }

        private static object Run(Component target, MethodInfo m, object value)
        {
            try
            {
                int n = m.GetParameters().Length;
                object arg = value;
                if (n == 1 && arg == null && m.GetParameters()[0].ParameterType.IsValueType)
                    arg = Activator.CreateInstance(m.GetParameters()[0].ParameterType);
                return m.Invoke(target, n == 0 ? null : new object[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }
}
