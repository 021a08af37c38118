// Stand-in for Unity's AddComponentMenu: where the editor lists a script.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class AddComponentMenu : Attribute
    {
        public readonly string menu;

        public AddComponentMenu(string menuName) { menu = menuName; }
    }
}
