// Stand-in for TaskRunner: runs enumerators as managed tasks on a hidden runner object, with pause, resume and reset.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TaskRunner : MonoBehaviour
{
	class Task
	{
		public bool stopped;
	}

	static TaskRunner instance;

	readonly List<Task> mTasks = new List<Task>();
	bool mPaused;

	public static TaskRunner Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("TaskRunner");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<TaskRunner>();
			}
			return instance;
		}
	}

	public void RunManaged(IEnumerator task)
	{
		Task t = new Task();
		mTasks.Add(t);
		StartCoroutine(Managed(task, t));
	}

	public void PauseManaged()
	{
		mPaused = true;
	}

	public void ResumeManaged()
	{
		mPaused = false;
	}

	// Stops and drops every task; the runner starts over unpaused.
	public static void ResetTaskRunner()
	{
		if (instance == null)
		{
			return;
		}
		foreach (Task t in instance.mTasks)
		{
			t.stopped = true;
		}
		instance.mTasks.Clear();
		instance.mPaused = false;
	}

	// Steps the task one yield at a time, holding while paused; its yields (null, WaitForSeconds...) go to the engine.
	IEnumerator Managed(IEnumerator task, Task t)
	{
		while (!t.stopped)
		{
			if (mPaused)
			{
				yield return null;
				continue;
			}
			if (!task.MoveNext())
			{
				break;
			}
			yield return task.Current;
		}
		mTasks.Remove(t);
	}
}
