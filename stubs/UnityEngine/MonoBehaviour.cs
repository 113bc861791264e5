// Stand-in for UnityEngine.MonoBehaviour, its coroutines and yield instructions, and Invoke.
// The frame loop (Player) resumes coroutines: null waits a frame, WaitForSeconds and Invoke use
// scaled time, WaitForSecondsRealtime unscaled time, WaitForFixedUpdate the next fixed step,
// WaitUntil its predicate, an AsyncOperation or a nested coroutine its end.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            Player.coroutines.Add(co);
            co.Advance();
            return co;
        }

        public void StopCoroutine(IEnumerator routine) =>
            Player.coroutines.FindAll(c => c.owner == this && c.routine == routine).ForEach(c => c.done = true);

        public void StopCoroutine(Coroutine co)
        {
            if (co != null) co.done = true;
        }

        public void StopAllCoroutines() => Player.coroutines.FindAll(c => c.owner == this).ForEach(c => c.done = true);

        /// <summary> Calls the named method after the delay, in scaled time. </summary>
        public void Invoke(string methodName, float time) =>
            Player.invokes.Add((this, methodName, Time.timeAsDouble + time));
    }

    public class YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        object waitFor;
        double until;
        int yieldFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool WaitsForFixedUpdate => !done && waitFor is WaitForFixedUpdate;

        /// <summary> Runs the routine up to its next yield and records what it waits for. </summary>
        internal void Advance()
        {
            if (done) return;
            try
            {
                if (!routine.MoveNext())
                {
                    done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                done = true;
                Debug.LogException(e);
                return;
            }
            waitFor = routine.Current;
            yieldFrame = Time.frameCount;
            switch (waitFor)
            {
                case WaitForSeconds w: until = Time.timeAsDouble + w.seconds; break;
                case WaitForSecondsRealtime r: until = Time.realtimeSinceStartupAsDouble + r.seconds; break;
                case IEnumerator nested when !(nested is CustomYieldInstruction):
                    waitFor = owner.StartCoroutine(nested);
                    break;
            }
        }

        /// <summary> Called once a frame after Update: resumes the routine if what it waits for is over. </summary>
        internal void Poll()
        {
            // Only destruction of the owner ends a routine here, whereas Unity also stops the
            // coroutines of a MonoBehaviour whose GameObject is deactivated.
            if (done || owner.destroyed) { done = true; return; }
            bool ready;
            switch (waitFor)
            {
                case null: ready = yieldFrame < Time.frameCount; break;
                case WaitForSeconds _: ready = Time.timeAsDouble + 1e-7 >= until; break;
                case WaitForSecondsRealtime _: ready = Time.realtimeSinceStartupAsDouble + 1e-7 >= until; break;
                case WaitForFixedUpdate _: ready = false; break;
                case CustomYieldInstruction c: ready = !c.keepWaiting; break;
                case Coroutine inner: ready = inner.done; break;
                case AsyncOperation op: ready = op.isDone; break;
                default: ready = yieldFrame < Time.frameCount; break;
            }
            if (ready) Advance();
        }
    }
}
