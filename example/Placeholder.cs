using System.Reflection;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Blank stand-ins for the game's art and sound: clips with a name and a length only.
    /// </summary>
    public static class Placeholder
    {
        public static AudioClip Clip(string name, float seconds = 1f)
        {
            return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
        }

        /// <summary>Gives every AudioClip field and AudioClip[] field of target blank clips named after it.</summary>
        public static void Clips(object target)
        {
            foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.FieldType == typeof(AudioClip))
                    f.SetValue(target, Clip(f.Name));
                else if (f.FieldType == typeof(AudioClip[]))
                    f.SetValue(target, new[] { Clip(f.Name + "1"), Clip(f.Name + "2"), Clip(f.Name + "3") });
            }
        }

        /// <summary>A new object holding a T, under parent when given.</summary>
        public static T Make<T>(string name, Transform parent = null) where T : Component
        {
            GameObject go = new GameObject(name);
            if (parent != null)
                go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }
    }
}
