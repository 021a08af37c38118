// Part of the Unity stand-in (not a Unity API): a script made by AddComponent gets what Unity's
// serializer gives a scene object's fields: "" for strings, empty arrays and lists, and a new
// instance for each serializable class or UnityEvent left null.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    internal static class SerializedDefaults
    {
        internal static void Fill(object target, int depth)
        {
            if (depth > 7)
                return;
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsLiteral && f.GetValue(target) == null)
                    {
                        object made = Make(f.FieldType, depth);
                        if (made != null)
                            f.SetValue(target, made);
                    }
        }

        static object Make(Type type, int depth)
        {
            if (type == typeof(string))
                return "";
            if (type.IsArray && type.GetArrayRank() == 1)
                return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && typeof(IList).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
                return Activator.CreateInstance(type);
            if (type.IsClass && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type)
                && type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null
                && type.Assembly != typeof(object).Assembly)
            {
                object made = Activator.CreateInstance(type);
                Fill(made, depth + 1);
                return made;
            }
            return null;
        }
    }
}
