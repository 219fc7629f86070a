/*
 * Burns whatever Target it is parented under. Each frame it sends that target a share of damage
 * scaled by frame time, with the sender recorded, and keeps its particles moving with the target.
 * After life seconds it stops emitting and removes itself.
 */
using UnityEngine;

/// <summary>
/// The flame.
/// </summary>
public class Flame : MonoBehaviour
{
    private Target _target;
    private ParticleEmitter _emitter;

    public Target sender;
    public float life = 5f;
    public float power = 10f;

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        _emitter = this.GetComponent<ParticleEmitter>();
        _target = this.GetParentComponent<Target>();
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        this.life -= Time.deltaTime;

        if (_target)
        {
            if (_emitter)
            {
                _emitter.worldVelocity = _target.velocity;
            }

            // power is a per-second rate: 10 over the default 5 seconds deals about 50 in total,
            // and ignorBump is set on every tick.
            var damage = new Damage {ignorBump = true, sender = this.sender, power = this.power * Time.deltaTime};

            _target.gameObject.SendMessageUpwards("OnDamage", damage);
        }

        if (this.life <= 0)
        {
            this.OnDie();
        }
    }

    /// <summary>
    /// Raises the die event.
    /// </summary>
    void OnDie()
    {
        if (_emitter)
        {
            _emitter.emit = false;

            this.GetComponent<ParticleAnimator>().autodestruct = true;
        }

        if (this.particleSystem)
        {
            this.particleSystem.Stop();
        }

        // Only this component is destroyed; the particles already emitted finish on their own.
        Destroy(this);
    }
}
