/*
 * A task made of the tasks on its child objects: all at once (parallel), or one after another. It
 * is completed when all of them are and fails when a running one fails.
 */
using System.Linq;
using UnityEngine;

public class GameTaskNode : GameTask
{
	public bool parallel = true;

	private GameTask[] _tasks;
	private int _current;

	private GameTask[] running
	{
		get { return parallel ? _tasks : _tasks.Skip(_current).Take(1).ToArray(); }
	}

	public override void StartTask()
	{
		_tasks = transform.Cast<Transform>().Select(c => c.GetComponent<GameTask>()).Where(t => t != null).ToArray();
		_current = 0;
		foreach (var task in running)
		{
			task.StartTask();
		}
	}

	public override void FinishTask()
	{
		foreach (var task in running)
		{
			task.FinishTask();
		}
	}

	public override bool IsFailed()
	{
		return running.Any(t => t.IsFailed());
	}

	/// <summary>
	/// One after another, a completed task is finished and the next one started.
	/// </summary>
	public override bool IsCompleted()
	{
		if (parallel)
		{
			return _tasks.All(t => t.IsCompleted());
		}
		while (_current < _tasks.Length && _tasks[_current].IsCompleted())
		{
			_tasks[_current++].FinishTask();
			if (_current < _tasks.Length)
			{
				_tasks[_current].StartTask();
			}
		}
		return _current == _tasks.Length;
	}
}
