// Stand-in for Unity's Coroutine: a running IEnumerator owned by a MonoBehaviour; yielding one
// waits until it ends.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object waitingFor;
        internal float resumeAt;
        internal int resumeFrame;

        internal Coroutine() { }
    }
}
