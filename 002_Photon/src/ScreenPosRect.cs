/*
 * A size on screen, placed at the top-left corner.
 */
using System;
using UnityEngine;

[Serializable]
public class ScreenPosRect
{
	public float width;
	public float height;

	public ScreenPosRect(float width, float height)
	{
		this.width = width;
		this.height = height;
	}

	public Rect ToRect()
	{
		return new Rect(0f, 0f, width, height);
	}
}
