/*
 * Makes debris float. Once its sphere dips into the water it slows, splashes and gains buoyancy, a
 * gentle bob and a periodic spray. After life seconds it gets heavy drag and is destroyed 30
 * seconds later. It needs a Rigidbody and a SphereCollider, and an enabled collider is switched
 * off for the first 2 seconds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The floated.
/// </summary>
public class Floated : MonoBehaviour
{
    public float life = 10000;

    private Rigidbody _rigidbody;
    private Transform _transform;

    private bool _inWater;
    private float _radius;
    private float _lastSprayTime;

    private float _createTime;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        _transform = this.transform;
        _rigidbody = this.rigidbody;
        _createTime = Time.time;

        _radius = this.GetComponent<SphereCollider>().radius;
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    IEnumerator Start()
    {
        if (this.collider.enabled)
        {
            this.collider.enabled = false;

            yield return new WaitForSeconds(2);

            this.collider.enabled = true;
        }
    }

    /// <summary>
    /// Fixeds the update.
    /// </summary>
    void FixedUpdate()
    {
        // The object counts as in the water while its centre is less than one radius above y = 0.
        if (_transform.position.y < _radius)
        {
            if (!_inWater)
            {
                if (_rigidbody.velocity.magnitude > 0.3f)
                {
                    // On first contact only, speed is capped at 0.3 and the centre of mass is
                    // moved off-centre so the object tumbles.
                    _rigidbody.velocity = _rigidbody.velocity.normalized*0.3f;
                }

                _inWater = true;

                SailWorld.instance.WaterSplash(_transform.position);

                _rigidbody.centerOfMass = UnityEngine.Random.insideUnitSphere * _radius * 0.5f;
                _rigidbody.drag = 1f;
                _rigidbody.angularDrag = 0.3f;
            }

            // Buoyancy grows with depth: radius 0.5 at y = -0.5 gives dy 1, which cancels gravity,
            // and beyond 2 it stops growing.
            var dy = Mathf.Clamp(_radius - _transform.position.y, 0, 2);

            _rigidbody.AddForceAtPosition(-Physics.gravity * dy, _transform.position, ForceMode.Acceleration);
            // A sine with a period of about 25 seconds adds a slow bob.
            _rigidbody.AddForceAtPosition(Vector3.up * Mathf.Sin(Time.time * 0.25f), _transform.position, ForceMode.Acceleration);
        }

        // _lastSprayTime holds the time of the last spray, so the spray repeats at most every 2
        // seconds.
        if (_transform.position.y < 1f && Time.time > _lastSprayTime + 2)
        {
            _lastSprayTime = Time.time;

            SailWorld.instance.WaterSpray(_transform.position);
        }

        if (_createTime + this.life < Time.time)
        {
            _rigidbody.drag = 5f;

            Destroy(this);
            Destroy(this.gameObject, 30);
        }
    }
}
