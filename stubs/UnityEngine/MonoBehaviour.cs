// Stand-in for the Unity engine: MonoBehaviour with invokes and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>A running coroutine: a stack of enumerators, the innermost on top.</summary>
    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal double wakeTime;
        internal int wakeFrame;
        internal bool endOfFrame, done;
    }

    class InvokeEntry
    {
        internal MonoBehaviour owner;
        internal string method;
        internal double time;
        internal float repeat;
        internal int frame;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, live, started;

        public static void print(object message) => Debug.Log(message);

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            PlayerLoop.invokes.Add(new InvokeEntry { owner = this, method = methodName, time = PlayerLoop.time + time, repeat = repeatRate, frame = Time.frameCount });

        public void CancelInvoke() => PlayerLoop.invokes.RemoveAll(e => e.owner == (object)this);

        public void CancelInvoke(string methodName) => PlayerLoop.invokes.RemoveAll(e => e.owner == (object)this && e.method == methodName);

        public Coroutine StartCoroutine(string methodName)
        {
            // A name with no matching method makes this return null without logging anything,
            // while Unity logs an error that the coroutine couldn't be started.
            object routine = PlayerLoop.Call(this, methodName, null, out bool found);
            return found ? StartCoroutine((IEnumerator)routine) : null;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            PlayerLoop.coroutines.Add(c);
            PlayerLoop.Step(c);
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in PlayerLoop.coroutines)
                if (c.owner == (object)this)
                    c.done = true;
        }
    }
}
