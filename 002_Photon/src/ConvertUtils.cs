/*
 * Packs a colour into one Int32 as RGBA bytes (red highest) and back.
 */
using UnityEngine;

public static class ConvertUtils
{
	public static int ColorToInt32(Color color)
	{
		Color32 c = color;
		return (c.r << 24) | (c.g << 16) | (c.b << 8) | c.a;
	}

	public static Color Int32ToColor(int value)
	{
		return new Color32((byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value);
	}
}
