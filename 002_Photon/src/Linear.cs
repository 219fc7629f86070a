/*
 * Moves the object through world space by velocity each frame. Awake points velocity along the
 * object's forward at the given speed. Later changes to speed or rotation have no effect until
 * UpdateVelocity runs. Gravity adds to velocity.
 */
using UnityEngine;

public class Linear : MonoBehaviour
{
    public float speed;

    /// <summary>
    /// Public so that Gravity can change it, and hidden in the inspector because Awake overwrites
    /// it.
    /// </summary>
    [HideInInspector] //VariableCompartidas
    public Vector3 velocity;

    public void Awake()
    {
        UpdateVelocity(speed);
    }

    public void UpdateVelocity(float speed)
    {
        // Converts local forward into world space; for example, a speed of 10 on an object turned
        // 90 degrees about Y gives (10, 0, 0).
        velocity = transform.TransformDirection(Vector3.forward * speed);
    }

    protected void Update()
    {
        // Because movement is in world space, rotating the object after velocity is set does not
        // change its path.
        transform.Translate(velocity * Time.deltaTime, Space.World);
    }

    protected void OnDrawGizmos()
    {
        // Draws a long red forward line and short right, left and back lines to show the object's
        // heading.
        Debug.DrawLine(transform.position, transform.position + (111 * transform.TransformDirection(Vector3.forward)), Color.red);
        Debug.DrawLine(transform.position, transform.position + (6 * transform.TransformDirection(Vector3.right)), Color.red);
        Debug.DrawLine(transform.position, transform.position + (6 * transform.TransformDirection(Vector3.left)), Color.red);
        Debug.DrawLine(transform.position, transform.position + (6 * transform.TransformDirection(Vector3.back)), Color.red);
    }
}
