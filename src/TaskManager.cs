using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines as tasks that can be paused, unpaused and stopped from outside. The coroutines run on a
/// MonoBehaviour of its own, made on first use. Task wraps a TaskState.
/// </summary>
public class TaskManager : MonoBehaviour
{
    public class TaskState
    {
        public delegate void FinishedHandler(bool manual);
        public event FinishedHandler Finished;

        private IEnumerator coroutine;
        private bool running;
        private bool paused;
        private bool stopped;

        public bool Running {
            get {
                return running;
            }
        }
        public bool Paused {
            get {
                return paused;
            }
        }

        public TaskState(IEnumerator c) {
            coroutine = c;
        }

        public void Pause() {
            paused = true;
        }

        public void Unpause() {
            paused = false;
        }

        public void Start() {
            running = true;
            singleton.StartCoroutine(CallWrapper());
        }

        /// <summary>
        /// The task ends at its next step, and Finished reports it as manual.
        /// </summary>
        public void Stop() {
            stopped = true;
            running = false;
        }

        private IEnumerator CallWrapper() {
            while (running) {
                if (paused) {
                    yield return null;
                }
                else if (coroutine.MoveNext()) {
                    yield return coroutine.Current;
                }
                else {
                    running = false;
                }
            }
            if (Finished != null) {
                Finished(stopped);
            }
        }
    }

    private static TaskManager singleton;

    public static TaskState CreateTask(IEnumerator coroutine) {
        if (singleton == null) {
            singleton = new GameObject("TaskManager").AddComponent<TaskManager>();
        }
        return new TaskState(coroutine);
    }
}
