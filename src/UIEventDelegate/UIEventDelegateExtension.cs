/*
 * Defines a serializable target-and-method-name pair that sorts by name and counts as equal only
 * when both target and name match. A reflection helper fetches the first attribute of a given
 * type, inherited ones included.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UIEventDelegate;
using UnityEngine;

namespace UIEventDelegate
{
    /// <summary>
    /// Serializable class for the target + method combo
    /// </summary>
    [Serializable]
    public class Entry : IComparer<Entry>, IComparable<Entry>
    {
        public Component target;
        public string name;

        public Entry() { }

        public Entry(Component target, string name)
        {
            this.target = target;
            this.name = name;
        }

        public int CompareTo(Entry other)
        {
            // Ordering uses only name, so entries on different targets with the same name compare
            // as 0 even though Equals is false.
            return name.CompareTo(other.name);
        }

        public int Compare(Entry x, Entry y)
        {
            return x.name.CompareTo(y.name);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (obj is Entry)
            {
                var e = obj as Entry;
                if (e == null) return false;
                if (e.target == target && e.name == name)
                    return true;
            }
            return false;
        }

        private static int entryHash = "Entry".GetHashCode();
        public override int GetHashCode()
        {
            // Every Entry shares one hash, which stays consistent with Equals; hashed lookups then
            // rely on Equals alone.
            return entryHash;
        }
    }

    public static class AttributeExtension
    {
        public static T GetAttribute<T>(this System.Reflection.MemberInfo memberInfo) where T : System.Attribute
        {
            // Returns null when no attribute of type T is present.
            return memberInfo.GetCustomAttributes(typeof(T), true).FirstOrDefault() as T;
        }
    }
}
