/*
 * Detonates on touching a Target of another party. It plays a very big explosion, knocks the other
 * rigidbody along its own forward direction, and sends the same Damage to the other object and to
 * itself; it is gone once that kills it.
 */
using UnityEngine;

/// <summary>
/// The bomb.
/// </summary>
public class KamikadzaBomb : MonoBehaviour
{
    public float damage;

    private Target _ownTarget;

    void Start()
    {
        // A Target is needed on the same object, because its party and identity are used for every
        // hit.
        _ownTarget = this.GetComponent<Target>();
    }

    void OnTriggerEnter(Collider other)
    {
        Target target = other.GetParentComponent<Target>();

        if (target)
        {
            if (target.party != _ownTarget.party)
            {
                SailWorld.instance.VeryBigExplode(this.transform.position);
                Rigidbody r = other.attachedRigidbody;
                if (r)
                {
                    // Mass cancels out, so damage 100 changes the body's speed by 4 units/s.
                    r.AddForce(this.transform.forward * this.damage * r.mass * 0.04f, ForceMode.Impulse);
                }

                Damage d = new Damage();
                d.power = this.damage;
                d.sender = _ownTarget;
                d.point = this.transform.position;

                other.SendMessageUpwards("OnDamage", d, SendMessageOptions.DontRequireReceiver);
                this.gameObject.SendMessageUpwards("OnDamage", d, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    // Its own blast kills it (its Life): the bomb is spent.
    void OnDie()
    {
        Destroy(this.gameObject);
    }
}
