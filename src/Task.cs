/*
 * Wraps a TaskManager.TaskState built from a coroutine enumerator. It forwards start, stop, pause,
 * unpause and the Running and Paused state, and re-raises Finished with the manual flag.
 */
using System.Collections.Generic;

public class Task
{
    public delegate void FinishedHandler(bool manual);
    public event FinishedHandler Finished;

    private TaskManager.TaskState task;
    public bool Running {
        get {
            return task.Running;
        }
    }
    public bool Paused {
        get {
            return task.Paused;
        }
    }

    /// <summary>
    /// Starts at once unless autoStart is false, in which case Start must be called.
    /// </summary>
    public Task(System.Collections.IEnumerator c, bool autoStart = true) {
        task = TaskManager.CreateTask(c);
        task.Finished += new TaskManager.TaskState.FinishedHandler(TaskFinished);
        if (autoStart) {
            Start();
        }
    }

    public void Start() {
        task.Start();
    }

    public void Stop() {
        task.Stop();
    }

    public void Pause() {
        task.Pause();
    }

    public void Unpause() {
        task.Unpause();
    }

    private void TaskFinished(bool manual) {
        if (Finished != null) {
            Finished(manual);
        }
    }
}
