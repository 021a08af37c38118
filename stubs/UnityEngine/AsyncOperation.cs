// Stand-in for Unity's AsyncOperation: a scene load done at the end of the frame, or held at 0.9
// while allowSceneActivation is false.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation = true;

        public bool isDone { get; internal set; }

        public float progress { get { return isDone ? 1f : 0.9f; } }
    }
}
