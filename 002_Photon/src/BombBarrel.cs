/*
 * A barrel that floats in wait. Its collider stays off while it flies. On water contact it
 * splashes, stops moving, enables its collider and starts its circle emitter. Anything that enters
 * it afterwards sets it off through TargetContact, which gives a very big explosion.
 */
using PathologicalGames;
using UnityEngine;

/// <summary>
/// The bomb barrel.
/// </summary>
public class BombBarrel : Projectile
{
    [SerializeField]
    private bool _autoStart;
    [SerializeField]
    private ParticleEmitter _circleEmitter;
    
    protected override void Awake()
    {
        base.Awake();

        this.collider.enabled = false;
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        if (_autoStart)
        {
            this.Reset(this.transform.position, Time.time, Vector3.zero);
        }
    }

    /// <summary>
    /// Raises the trigger enter event.
    /// </summary>
    /// <param name="other">Other.</param>
    void OnTriggerEnter(Collider other)
    {
        if (!this.moving)
        {
            this.TargetContact(other, this.transform.position, Vector3.zero);
        }
    }

    protected override void WaterContact(Vector3 point)
    {
        SailWorld.instance.WaterSplash(point);

        this.moving = false;

        this.collider.enabled = true;
        _circleEmitter.emit = true;
    }

    protected override void OnTargetContactEffect(SailWorld world, Collider collider, Vector3 point)
    {
        world.VeryBigExplode(point);
    }

    protected override void OnRigidbodyContact(Rigidbody body, Vector3 point, Vector3 normal)
    {
        // The impulse scales with mass, so every body gains the same speed: power 50 pushes it at
        // 5 units/s along -normal.
        body.AddForce(-normal * this.power * body.mass * 0.1f, ForceMode.Impulse);
    }
}
