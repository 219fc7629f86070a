/*
 * On impact, shows a big explosion and drops a clone of the oil spot at the hit point, with its
 * height forced to 0. It passes the spot this barrel's power as damage, along with its lifetime,
 * damage time and sender, then destroys the barrel.
 */
using PathologicalGames;
using UnityEngine;

/// <summary>
/// The oil barrel.
/// </summary>
public class OilBarrel : Projectile
{
    public float lifeTime;
    public float damageTime;

    [SerializeField]
    private OilSpot _oilSpot;

    protected override void Explode(RaycastHit hit)
    {
        SailWorld.instance.BigExplode(hit.point);

        var spot = _oilSpot.Clone();

        spot.transform.position = new Vector3(hit.point.x, 0, hit.point.z);
        spot.damage = this.power;
        spot.lifeTime = this.lifeTime;
        spot.damageTime = this.damageTime;
        spot.sender = sender;

        this.Destroy();
    }
}
