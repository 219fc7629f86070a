/*
 * A button held down: pressed from NGUI's OnPress(true) until OnPress(false).
 */
using UnityEngine;

public class UIHoldButton : MonoBehaviour
{
	public bool pressed { get; private set; }

	private void OnPress(bool isPressed)
	{
		pressed = isPressed;
	}
}
