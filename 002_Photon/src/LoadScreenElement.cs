/*
 * Base for loading-screen pieces, each driven through show, play and hide phases by a progress
 * value.
 */
using UnityEngine;

public abstract class LoadScreenElement : MonoBehaviour
{
	public abstract void UpdateShow(float percent);
	public abstract void UpdatePlay(float percent);
	public abstract void UpdateHide(float percent);

	public virtual void Play()
	{
	}

	public virtual void Stop()
	{
	}
}
