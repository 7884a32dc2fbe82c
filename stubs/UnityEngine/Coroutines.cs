// Stand-in for the Unity engine: coroutines and what they can wait for.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>
    /// A running coroutine; yielding it waits until it ends.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait
        {
            NextFrame,
            Time,
            EndOfFrame,
            Child,
            Operation
        }

        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal Wait m_Wait;
        internal int m_Frame;
        internal double m_ResumeAt;
        internal AsyncOperation m_Operation;
        internal Coroutine m_Waiter;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
        }
    }

    /// <summary>
    /// Resumes the coroutine once that much virtual time has passed, in a later frame.
    /// </summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    /// <summary>
    /// Resumes the coroutine at the end of the current frame, after LateUpdate.
    /// </summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// A wait that lasts while keepWaiting is true, checked once a frame.
    /// </summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    /// <summary>
    /// Work that ends in a later frame; yielding it waits until isDone.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; protected set; }
        public float progress { get; protected set; }
        public bool allowSceneActivation { get; set; } = true;

        internal virtual void Tick()
        {
        }
    }

    /// <summary>
    /// An asynchronous Resources load: the asset is there one frame later.
    /// </summary>
    public class ResourceRequest : AsyncOperation
    {
        private readonly Object m_Asset;

        internal ResourceRequest(Object asset)
        {
            m_Asset = asset;
            Engine.s_Operations.Add(this);
        }

        public Object asset
        {
            get { return isDone ? m_Asset : null; }
        }

        internal override void Tick()
        {
            isDone = true;
            progress = 1f;
            Engine.s_Operations.Remove(this);
        }
    }
}
