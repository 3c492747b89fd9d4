// Stand-in for the Unity engine: coroutines and their yield instructions.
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
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Time, Fixed, EndOfFrame, Other }

        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal Wait wait;
        internal int yieldFrame;
        internal float until;
        internal Coroutine waitingFor;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();

        internal static readonly List<Coroutine> all = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            if (!Object.Alive(owner) || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner == null ? "" : owner.name) + "' is inactive!");
                c.done = true;
                return c;
            }
            all.Add(c);
            c.Step();
            return c;
        }

        internal static void Stop(MonoBehaviour owner, string methodName, IEnumerator routine)
        {
            foreach (var c in all.ToArray())
            {
                if (c.owner != (object)owner || c.done) continue;
                if (methodName != null && c.methodName != methodName) continue;
                if (routine != null && c.routine != routine) continue;
                c.Finish();
            }
        }

        bool OwnerGone { get { return !Object.Alive(owner) || !owner.gameObject.activeInHierarchy; } }

        void Finish()
        {
            if (done) return;
            done = true;
            all.Remove(this);
            foreach (var w in waiters.ToArray()) if (!w.done && w.waitingFor == this) { w.waitingFor = null; w.Step(); }
            waiters.Clear();
        }

        // Runs the routine up to its next yield and records what it waits for.
        internal void Step()
        {
            if (done) return;
            if (OwnerGone) { Finish(); return; }
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Engine.ReportException(e); more = false; }
            if (!more) { Finish(); return; }
            if (done) return;
            object y = routine.Current;
            yieldFrame = Time.frameCount;
            // Any other yielded value waits one frame here, including an AsyncOperation or WWW,
            // which Unity waits on until they finish.
            wait = Wait.Frame;
            if (y is WaitForSeconds ws) { wait = Wait.Time; until = Time.time + ws.seconds; }
            else if (y is WaitForFixedUpdate) wait = Wait.Fixed;
            else if (y is WaitForEndOfFrame) wait = Wait.EndOfFrame;
            else if (y is Coroutine other) Await(other);
            else if (y is IEnumerator nested) Await(Start(owner, nested, null));
        }

        void Await(Coroutine other)
        {
            if (other == null || other.done) { Step(); return; }
            wait = Wait.Other;
            waitingFor = other;
            other.waiters.Add(this);
        }

        // Resumes every coroutine whose wait of the given kind is over.
        internal static void Resume(Wait kind)
        {
            foreach (var c in all.ToArray())
            {
                if (c.done) continue;
                if (c.OwnerGone) { c.Finish(); continue; }
                bool timed = c.wait == Wait.Frame || c.wait == Wait.Time;
                if (timed ? kind != Wait.Frame || c.yieldFrame >= Time.frameCount : c.wait != kind) continue;
                if (c.wait == Wait.Time && Time.time < c.until) continue;
                c.Step();
            }
        }
    }
}
