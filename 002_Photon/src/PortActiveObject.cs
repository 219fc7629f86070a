/*
 * A port object of the port scene (a market, a shipyard, ...). It shows a copy of the current
 * port's graphics for it, and only while the object is open in that port.
 */
using UnityEngine;

public class PortActiveObject : MonoBehaviour
{
	bool _isActiveObject;
	GameObject _graphics;

	public bool isActiveObject
	{
		get { return _isActiveObject; }
	}

	/// <summary>
	/// Replaces the graphics shown with a copy of the given object, under this one.
	/// </summary>
	public void SetActiveGraphics(GameObject graphics)
	{
		if (_graphics != null)
			Destroy(_graphics);

		_graphics = graphics.Clone();
		_graphics.transform.SetParent(transform, false);
		_graphics.SetActive(_isActiveObject);
	}

	public void SetPortObjectActive(bool active)
	{
		_isActiveObject = active;

		if (_graphics != null)
			_graphics.SetActive(active);
	}
}
