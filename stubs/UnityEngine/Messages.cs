// Part of the Unity stand-in (not a Unity API): finds and calls the messages a script declares
// (Awake, Update, OnTriggerEnter, SendMessage targets...) by name, whatever their visibility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal static MethodInfo Find(Type type, string name)
        {
            Dictionary<string, MethodInfo> methods;
            if (!cache.TryGetValue(type, out methods))
            {
                methods = new Dictionary<string, MethodInfo>();
                cache[type] = methods;
            }
            MethodInfo found;
            if (methods.TryGetValue(name, out found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    {
                        if (found == null || m.GetParameters().Length < found.GetParameters().Length)
                            found = m;
                    }
            }
            methods[name] = found;
            return found;
        }

        /// <summary>Calls the message on the component; false when it has no such method.</summary>
        internal static bool Call(Component target, string name, object arg = null, bool hasArg = false)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null)
                return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = new object[0];
            if (ps.Length == 1)
            {
                object value = hasArg ? arg : null;
                if (value == null && ps[0].ParameterType.IsValueType)
                    value = Activator.CreateInstance(ps[0].ParameterType);
                args = new[] { value };
            }
            try
            {
                object result = m.Invoke(target, args);
                IEnumerator routine = result as IEnumerator;
                if (routine != null)
                    ((MonoBehaviour)target).StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }
    }
}
