/*
 * Turns the object to face the main camera, updating the facing only every fifth frame.
 */
using UnityEngine;

/// <summary>
/// The camera forward.
/// </summary>
public class CameraForward : MonoBehaviour
{
    private Transform _transform;
    private Transform _cameraTransform;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
    {
        _transform = this.transform;
        // A main camera must exist at Start, otherwise this line throws.
        _cameraTransform = Camera.main.transform;
    }

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
    {
        if (Time.frameCount % 5 == 0)
        {
            _transform.LookAt(_cameraTransform);
        }
    }
}
