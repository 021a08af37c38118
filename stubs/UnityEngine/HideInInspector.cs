// Stand-in for Unity's HideInInspector: keeps a field out of the inspector.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HideInInspector : Attribute
    {
    }
}
