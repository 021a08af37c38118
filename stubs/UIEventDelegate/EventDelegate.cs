// Stand-in for the UIEventDelegate inspector event package's EventDelegate: a target and a method
// name; Execute calls that method on the target by reflection.
using System.Reflection;
using UnityEngine;

namespace UIEventDelegate
{
    [System.Serializable]
    public class EventDelegate
    {
        public MonoBehaviour target;
        public string methodName;

        public EventDelegate() { }

        public EventDelegate(MonoBehaviour target, string methodName)
        {
            this.target = target;
            this.methodName = methodName;
        }

        public bool Execute()
        {
            if (target == null || string.IsNullOrEmpty(methodName))
                return false;
            MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
            if (m == null)
            {
                Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + methodName);
                return false;
            }
            m.Invoke(target, null);
            return true;
        }
    }
}
