/*
 * A moment to wait for, in real (UTC) time: ready once it has passed.
 */
using System;

public class WaitTime
{
	private readonly DateTime _readyAt;

	public WaitTime(DateTime readyAt)
	{
		_readyAt = readyAt;
	}

	public DateTime readyAt
	{
		get { return _readyAt; }
	}

	public bool ready
	{
		get { return DateTime.UtcNow >= _readyAt; }
	}

	public float secondsLeft
	{
		get { return Math.Max(0f, (float)(_readyAt - DateTime.UtcNow).TotalSeconds); }
	}
}
