// Stand-in for Unity's coroutines, yield instructions and Invoke timers. A coroutine runs its first
// step at once; later steps resume in the frame's coroutine phase once what it yielded is satisfied.
using System;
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
    /// <summary>
    /// WaitForFixedUpdate is handled here like a plain one-frame wait in the coroutine phase,
    /// whereas Unity resumes such a coroutine after the next FixedUpdate physics step.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.RealNow + waitTime;
                return !Time.RealReached(until);
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool finished;
        internal int steppedFrame;
        // What the coroutine waits for: null = next frame.
        internal object waitingFor;
        internal double resumeAt;
        internal Coroutine() { }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, root = routine, methodName = methodName };
            co.stack.Push(routine);
            running.Add(co);
            owner.coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static Coroutine StartByName(MonoBehaviour owner, string methodName, object value)
        {
            var m = Messages.Find(owner.GetType(), methodName, value == null ? 0 : 1) ?? Messages.Find(owner.GetType(), methodName, 1);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine;
            try { routine = (IEnumerator)m.Invoke(owner, m.GetParameters().Length == 1 ? new[] { value } : new object[0]); }
            catch (System.Reflection.TargetInvocationException e) { Messages.Report(e.InnerException ?? e); return null; }
            return Start(owner, routine, methodName);
        }

        static void Finish(Coroutine co)
        {
            co.finished = true;
            co.stack.Clear();
            running.Remove(co);
            co.owner.coroutines.Remove(co);
        }

        // A coroutine that ran to its end resumes those waiting for it at once (yield return StartCoroutine(...)).
        static void Complete(Coroutine co)
        {
            Finish(co);
            foreach (var waiter in running.ToArray())
                if (!waiter.finished && waiter.waitingFor == co) Step(waiter);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in owner.coroutines.ToArray()) if (co.root == routine) Finish(co);
        }

        internal static void Stop(MonoBehaviour owner, Coroutine co)
        {
            if (co != null && co.owner == owner && !co.finished) Finish(co);
        }

        internal static void StopByName(MonoBehaviour owner, string methodName)
        {
            foreach (var co in owner.coroutines.ToArray()) if (co.methodName == methodName) Finish(co);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in owner.coroutines.ToArray()) Finish(co);
        }

        internal static void Clear()
        {
            foreach (var co in running.ToArray()) Finish(co);
            running.Clear();
        }

        // Runs the coroutine until it waits for something not yet satisfied, or ends.
        static void Step(Coroutine co)
        {
            co.steppedFrame = Engine.frameCount;
            while (!co.finished)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Messages.Report(e);
                    Finish(co);
                    return;
                }
                if (co.finished) return;   // stopped from inside
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Complete(co); return; }
                    continue;
                }
                var y = top.Current;
                co.waitingFor = y;
                if (y is WaitForSeconds ws) { co.resumeAt = Time.Now + ws.seconds; return; }
                if (y is Coroutine other) { if (other.finished) continue; return; }
                if (y is IEnumerator nested)
                {
                    if (y is CustomYieldInstruction cy && !cy.keepWaiting) continue;
                    if (y is CustomYieldInstruction) return;
                    co.stack.Push(nested);
                    continue;
                }
                return;   // null, WaitForEndOfFrame, WaitForFixedUpdate or anything else: a frame
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            var y = co.waitingFor;
            if (y is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (co.steppedFrame == Engine.frameCount) return false;
            if (y is WaitForSeconds) return Time.Reached(co.resumeAt);
            if (y is Coroutine other) return other.finished;
            if (y is CustomYieldInstruction cy) return !cy.keepWaiting;
            return true;
        }

        // The frame's coroutine phase (and the end-of-frame phase for WaitForEndOfFrame).
        internal static void Resume(bool endOfFrame)
        {
            foreach (var co in running.ToArray())
            {
                if (co.finished) continue;
                bool ready;
                try { ready = Ready(co, endOfFrame); }
                catch (Exception e) { Messages.Report(e); Finish(co); continue; }
                if (ready) Step(co);
            }
        }
    }

    internal static class Invokes
    {
        class Entry { public MonoBehaviour owner; public string method; public double due; }
        static readonly List<Entry> entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string method, float time)
        {
            if (Messages.Find(owner.GetType(), method, 0) == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            entries.Add(new Entry { owner = owner, method = method, due = Time.Now + time });
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            entries.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return entries.Exists(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        internal static void Run()
        {
            foreach (var e in entries.ToArray())
            {
                if (!entries.Contains(e) || !Time.Reached(e.due)) continue;
                if (e.owner.destroyed) { entries.Remove(e); continue; }
                entries.Remove(e);
                Messages.CallLifecycle(e.owner, e.method);
            }
        }

        internal static void Clear() { entries.Clear(); }
    }
}
