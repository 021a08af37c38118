// Part of the Unity stand-in (not a Unity API): Instantiate's copy of an object's whole tree with
// its components and field values; references into the copied tree go to the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject;
            if (source == null)
                source = ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            World.BeginDefer();
            try
            {
                GameObject copy = CopyTree(source, map);
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component && !(pair.Key is Transform))
                        CopyFields((Component)pair.Key, (Component)pair.Value, map);
                copy.name = source.name + "(Clone)";
                return (Object)map[original];
            }
            finally
            {
                World.EndDefer();
            }
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeFlag = source.activeFlag;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component made = (Component)Activator.CreateInstance(c.GetType());
                made.Attach(copy);
                copy.components.Add(made);
                World.ComponentAdded(made);
                map[c] = made;
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            Behaviour b = from as Behaviour;
            if (b != null)
                ((Behaviour)to).enabled = b.enabled;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (!f.IsInitOnly && !f.IsLiteral && Serialized(f))
                        f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
        }

        /// <summary>Engine components copy their whole state; scripts what Unity serializes.</summary>
        static bool Serialized(FieldInfo f)
        {
            if (f.DeclaringType.Assembly == typeof(Cloner).Assembly)
                return true;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.IsDefined(typeof(NonSerializedAttribute), false))
                return false;
            // Script fields are copied for being public alone: a private field marked
            // SerializeField keeps its initializer value in the copy here, while Unity's
            // Instantiate copies it.
            return f.IsPublic;
        }

        static bool IsPlain(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)
                || (t.IsValueType && t.Assembly == typeof(Cloner).Assembly);
        }

        /// <summary>Objects map to their copies; arrays, lists and serializable values are copied.</summary>
        static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null)
                return null;
            Type t = value.GetType();
            if (IsPlain(t))
                return value;
            Object o = value as Object;
            if (o != null)
            {
                object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : value;
            }
            if (depth > 8)
                return value;
            if (t.IsArray)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(t.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                    copy.SetValue(CopyValue(source.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                    copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            // A Serializable class from this library's own assembly, such as AnimationCurve, falls
            // through and is shared by original and copy; so does a core-library collection other
            // than arrays and List, such as Dictionary. Unity gives the clone its own
            // AnimationCurve and leaves a Dictionary field to the clone's initializer.
            if (t.IsValueType || (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(Cloner).Assembly && t.Assembly != typeof(object).Assembly))
            {
                object copy = t.IsValueType ? value : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
                    foreach (FieldInfo f in bt.GetFields(Fields))
                        if (!f.IsLiteral)
                            f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                return copy;
            }
            return value;
        }
    }
}
