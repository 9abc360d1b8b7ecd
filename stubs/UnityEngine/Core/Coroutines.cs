// Stand-in for UnityEngine.Coroutine, YieldInstruction, WaitForSeconds(Realtime), WaitForEndOfFrame, AsyncOperation (headless): coroutines and Invoke on the frames.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double until;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) => seconds = time;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    internal static class Coroutines
    {
        internal sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double at;
            internal float rate;
        }

        static readonly List<Coroutine> running = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static int endOfFrames;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            running.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in running)
                if (co.owner == owner) co.done = true;
        }

        /// <summary>Runs to the next yield; a yielded IEnumerator runs nested at once.</summary>
        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.wait = top.Current;
                co.frame = co.wait is WaitForEndOfFrame ? endOfFrames : Time.frameCount;
                if (co.wait is WaitForSeconds w) co.until = Time.now + w.seconds;
                if (co.wait is WaitForSecondsRealtime r) co.until = Time.unscaledNow + r.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co) => co.wait switch
        {
            WaitForEndOfFrame _ => co.frame < endOfFrames,
            _ when co.frame >= Time.frameCount => false,
            WaitForSeconds _ => Time.now >= co.until - 1e-6,
            WaitForSecondsRealtime _ => Time.unscaledNow >= co.until - 1e-6,
            AsyncOperation op => op.isDone,
            Coroutine other => other.done,
            _ => true,
        };

        /// <summary>Resumes the coroutines whose wait is over (at the end of the frame: those waiting for it).</summary>
        internal static void Tick(bool endOfFrame)
        {
            if (endOfFrame) endOfFrames++;
            foreach (var co in running.ToArray())
            {
                if (co.done || co.wait is WaitForEndOfFrame != endOfFrame) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) co.done = true;
                else if (Ready(co)) Advance(co);
            }
            running.RemoveAll(co => co.done);
        }

        internal static void TickInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (i.owner.destroyed) invokes.Remove(i);
                if (i.owner.destroyed || Time.now < i.at - 1e-6) continue;
                if (i.rate > 0) i.at += i.rate;
                else invokes.Remove(i);
                if (!Engine.Call(i.owner, i.method)) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
            }
        }

        internal static void Clear()
        {
            running.Clear();
            invokes.Clear();
            endOfFrames = 0;
        }
    }
}
