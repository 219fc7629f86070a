/*
 * Each frame, adds downward acceleration to the velocity of the Linear component on the same
 * object, while that component is enabled.
 */
using UnityEngine;

public class Gravity : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance, in units per second squared; at 60 frames per second about 0.163
    /// is added to velocity each frame.
    /// </summary>
    public static float g = 9.8f;
    private Linear _projectile;

    #region Unity lifecycle
    protected void Awake()
    {
        _projectile = GameObjectUtils.GetComponent<Linear>(gameObject, true);
    }

    protected void Update()
    {
        // While Linear is disabled, velocity stops growing.
        if (_projectile.enabled)
        {
            _projectile.velocity += (Vector3.down * Time.deltaTime * g);
        }
    }
    #endregion
}
