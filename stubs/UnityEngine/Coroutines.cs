// Stands in for Unity's yield instructions: YieldInstruction, WaitForSeconds, WaitForEndOfFrame,
// Coroutine and AsyncOperation.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int readyFrame;
        internal double resumeTime;
        internal bool done;
        internal Coroutine(MonoBehaviour owner) { this.owner = owner; }
    }

    /// <summary>
    /// Unity's AsyncOperation also has progress, priority, allowSceneActivation and a completed
    /// event. This one offers only isDone, which Engine.Step sets after it runs a queued scene
    /// load.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
