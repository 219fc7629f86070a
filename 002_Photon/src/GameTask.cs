/*
 * A task of a battle (sink the enemies, take the fort, ...): started, checked every frame for
 * success or failure, and finished. UISailRadar also asks whether a target is under one.
 */
using UnityEngine;

public class GameTask : MonoBehaviour
{
	public virtual void StartTask()
	{
	}

	public virtual void FinishTask()
	{
	}

	public virtual bool IsCompleted()
	{
		return false;
	}

	public virtual bool IsFailed()
	{
		return false;
	}
}
