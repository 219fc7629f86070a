/*
 * Places effects, abilities and ships in a cloned Battle scene and checks where their spawned
 * effects appear, what damage they deal and when they destroy themselves. The constructor keeps
 * the scene's SailWorld, and Effect looks for a spawned copy under it by its clone name. Ship
 * builds a sloop that will not sail away, and Errors collects the errors and exceptions logged
 * while an action runs. Destroyed objects are checked with == null, which Unity makes true for a
 * destroyed object even while the C# reference remains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectTests : GameTest
{
    readonly SailWorld world;

    public EffectTests()
    {
        world = Resources.Load<GameObject>("Scenes/Battle").Clone().GetComponentInChildren<SailWorld>();
    }

    static GameObject Load(string path) { return Resources.Load<GameObject>(path).Clone(); }

    /// <summary>
    /// Returns null when no clone of that name is under the world, which the NotNull asserts rely
    /// on.
    /// </summary>
    Transform Effect(string name) { return world.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == name + "(Clone)"); }

    static Target Ship(string party, Vector3 at)
    {
        var ship = Load("Ships/Sloop@prefab").AddComponent<Target>();
        ship.gameObject.AddComponent<Life>();
        ship.gameObject.AddComponent<SailShip>();
        // Sets the private _speed field declared on SailMover to zero so the ship stays where it
        // is placed; SetValue only accepts the SailShip if it is or extends SailMover.
        typeof(SailMover).GetField("_speed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(ship.GetComponent<SailShip>(), 0f);
        ship.party = party;
        ship.transform.position = at;
        return ship;
    }

    static List<string> Errors(Action action)
    {
        var errors = new List<string>();
        // Exceptions are logged with their own type, so both types are collected here.
        Application.LogCallback log = (c, s, t) => { if (t == LogType.Error || t == LogType.Exception) errors.Add(c); };
        Application.logMessageReceived += log;
        action();
        Application.logMessageReceived -= log;
        return errors;
    }

    [Fact]
    public void BodySpraysWoodWhereItHits()
    {
        Ship("A", Vector3.zero).gameObject.AddComponent<Body>();
        new GameObject("Rock", typeof(BoxCollider)).transform.position = new Vector3(1.5f, 0, 0);
        Engine.Frame();
        // The spray is expected at (1, 0, 0), not at the rock's centre 1.5.
        Assert.Equal(new Vector3(1, 0, 0), Effect("WoodSpray").position);
    }

    [Fact]
    public void BombBarrelWaitsOnTheWaterThenBlowsUpWhatTouchesIt()
    {
        var barrel = Load("Abilities/BombBarrels@prefab").GetComponent<BombBarrel>();
        // The barrel's collider stays off while it is moving, so nothing can touch it before it
        // settles.
        Assert.False(barrel.collider.enabled);
        barrel.Reset(barrel.transform.position, Time.time, Vector3.zero);
        Engine.Frames(30);
        Assert.False(barrel.moving);
        Assert.True(barrel.collider.enabled);
        Assert.True(barrel.transform.Find("Circle").particleEmitter.emit);
        // The splash marks where the barrel landed, here its start point at the origin.
        Assert.Equal(Vector3.zero, Effect("WaterSplash").position);

        var ship = Ship("B", new Vector3(1.5f, 0, 0));
        Engine.Frame();
        // A ship placed 1.5 units away must touch the armed barrel, take 50 damage, cause the
        // explosion and remove the barrel.
        Assert.Equal(50f, ship.GetComponent<Life>().damage);
        Assert.NotNull(Effect("VeryBigExplosion"));
        Assert.True(barrel == null);
    }

    [Fact]
    public void OilBarrelLeavesBurningOilOnTheWater()
    {
        var me = new GameObject("Me").AddComponent<Target>();
        var ship = Ship("B", new Vector3(10, 1, 0));
        var barrel = Load("Abilities/OilBarrels@prefab").GetComponent<OilBarrel>();
        barrel.sender = me;
        // The barrel starts 2 units up moving at 20 along x, and after 15 frames must have burst
        // into an oil spot at (7, 0, 0).
        barrel.Reset(new Vector3(0, 2, 0), Time.time, new Vector3(20, 0, 0));
        Engine.Frames(15);

        var spot = UnityEngine.Object.FindObjectOfType<OilSpot>();
        Assert.Equal(new Vector3(7, 0, 0), spot.transform.position);
        Assert.Equal(new[] { 10f, 10f, 3f }, new[] { spot.damage, spot.lifeTime, spot.damageTime });
        // The spot keeps the barrel's sender, so its damage is credited to the thrower.
        Assert.Same(me, spot.sender);
        Assert.NotNull(Effect("BigExplosion"));
        Assert.True(barrel == null);

        Engine.Frames(120);
        // The ship at x 10 must have taken about 30 damage from the spot after 120 more frames;
        // 200 frames later the spot must be gone.
        Assert.InRange(ship.GetComponent<Life>().damage, 29.5f, 30.5f);
        Engine.Frames(200);
        Assert.True(spot == null);
    }

    [Fact]
    public void KamikazeBombHitsAnotherPartyOnly()
    {
        var bomb = Load("Abilities/Kamikadza@prefab");
        // The ship sharing the bomb's party name "Kamikadza" must take no damage, while the other
        // party takes 100 and is pushed to a velocity of (0, 0, 4).
        var friend = Ship("Kamikadza", new Vector3(-1.5f, 0, 0));
        var enemy = Ship("B", new Vector3(1.5f, 0, 0));
        Engine.Frame();

        Assert.Equal(0f, friend.GetComponent<Life>().damage);
        Assert.Equal(100f, enemy.GetComponent<Life>().damage);
        Assert.Equal(new Vector3(0, 0, 4), enemy.velocity);
        Assert.True(bomb == null);
        Assert.NotNull(Effect("VeryBigExplosion"));
    }

    [Fact]
    public void SmokeStartsEmittingOnItsFirstFrame()
    {
        var smoke = Load("Abilities/Kamikadza@prefab").transform.Find("Smoke").particleEmitter;
        // The emitter is off when the prefab is loaded and on only after the first frame runs.
        Assert.False(smoke.emit);
        Engine.Frame();
        Assert.True(smoke.emit);
    }

    [Fact]
    public void FlameBurnsItsTargetForItsLifeThenGoes()
    {
        var ship = Ship("A", Vector3.zero);
        ship.rigidbody.velocity = new Vector3(1, 0, 0);
        var flame = Load("Effects/Flame");
        flame.transform.parent = ship.transform;
        Engine.Frames(61);
        Assert.InRange(ship.GetComponent<Life>().damage, 19.5f, 20.5f);
        // The flame's particles take the burning ship's velocity as their world velocity.
        Assert.Equal(ship.velocity, flame.GetComponent<ParticleEmitter>().worldVelocity);

        Engine.Frames(100);
        Assert.InRange(ship.GetComponent<Life>().damage, 49.5f, 50.5f);
        Assert.False(flame.GetComponent<ParticleEmitter>().emit);
        // When its life ends the Flame component goes first and emission stops; the object itself
        // is removed 91 frames later.
        Assert.Null(flame.GetComponent<Flame>());
        Engine.Frames(91);
        Assert.True(flame == null);
    }

    [Fact]
    public void DebrisFloatsSpraysAndGoesAfterItsLife()
    {
        var debris = Load("Effects/Debris");
        // Shortens the float life so it ends inside the 200-frame loop below.
        debris.GetComponent<Floated>().life = 8;
        Engine.Frame();
        // The collider stays off at first and is on by frame 61.
        Assert.False(debris.GetComponent<Collider>().enabled);
        Engine.Frames(60);
        Assert.True(debris.GetComponent<Collider>().enabled);
        Assert.NotNull(Effect("WaterSplash"));
        Assert.NotNull(Effect("WaterSpray"));

        for (int i = 0; i < 200; i++)
        {
            Engine.Frame();
            // While floating, the debris stays between 1.5 below and 0.5 above the water line.
            Assert.InRange(debris.transform.position.y, -1.5f, 0.5f);
        }
        Assert.Null(debris.GetComponent<Floated>());
        // Once the Floated component is gone, the rigidbody drag is 5 and the debris is removed
        // within 900 frames.
        Assert.Equal(5f, debris.GetComponent<Rigidbody>().drag);
        Engine.Frames(900);
        Assert.True(debris == null);
    }

    [Fact]
    public void HookCatchesAnotherShipStunsItAndPullsTheThrower()
    {
        var me = Ship("A", Vector3.zero).GetComponent<SailShip>();
        var enemy = Ship("B", new Vector3(20, 0, 0)).GetComponent<SailShip>();
        var hook = Load("Abilities/Hook@prefab").GetComponent<HookScript>();
        hook.Launch(enemy.transform.position, me);
        Engine.Frames(30);
        // After 30 frames the hook is halfway to the enemy 20 units away, and the rope runs from
        // the thrower to just behind the hook.
        Assert.Equal(new Vector3(10, 0, 0), hook.transform.position);
        var rope = hook.GetComponent<LineRenderer>();
        Assert.Equal(Vector3.zero, rope.GetPosition(0));
        Assert.InRange(rope.GetPosition(1).x, 9.6f, 9.7f);

        Engine.Frames(40);
        Assert.Same(enemy.transform, hook.transform.parent);
        // On reaching the enemy the hook becomes its child and stuns it, with a Stun effect placed
        // under it and the thrower left free.
        Assert.True(enemy.isStunned);
        Assert.False(me.isStunned);
        Assert.Same(enemy.transform, Engine.FindPath("Stun(Clone)").transform.parent);
        Engine.Frames(60);
        Assert.True(hook == null);
        // Once the hook is gone the thrower must have been pulled to between 17 and 20 along x,
        // close to the enemy.
        Assert.InRange(me.transform.position.x, 17f, 20f);
    }

    [Fact]
    public void HookGoesWhenItMissesOrReachesItsEnd()
    {
        var me = Ship("A", Vector3.zero).GetComponent<SailShip>();
        // A kinematic rock at x 5 lies in the path of the hook aimed at x 10 but not of the one
        // aimed along z.
        var rock = new GameObject("Rock", typeof(BoxCollider), typeof(Rigidbody));
        rock.GetComponent<Rigidbody>().isKinematic = true;
        rock.transform.position = new Vector3(5, 0, 0);
        var missed = Load("Abilities/Hook@prefab").GetComponent<HookScript>();
        missed.Launch(new Vector3(10, 0, 0), me);
        var ended = Load("Abilities/Hook@prefab").GetComponent<HookScript>();
        ended.Launch(new Vector3(0, 0, 5), me);
        Engine.Frames(40);
        // The hook that hit the rock is gone by frame 40, while the other lasts until it reaches
        // its end and is gone by frame 70.
        Assert.True(missed == null);
        Assert.NotNull(ended);
        Engine.Frames(30);
        Assert.True(ended == null);
    }

    [Fact]
    public void MisplacedEffectsReportTheirFaults()
    {
        var burning = new GameObject("Burning", typeof(Target));
        var errors = Errors(() =>
        {
            new GameObject("Smoke").AddComponent<KamiSmoke>();
            new GameObject("Floating").AddComponent<Floated>();
            new GameObject("Flame").AddComponent<Flame>().transform.parent = burning.transform;
            Engine.Frame();
        });
        foreach (var place in new[] { "KamiSmoke.Start", "Floated.Awake" })
            Assert.Contains(errors, e => e.StartsWith("NullReferenceException") && e.Contains(place));
        Assert.Contains("SendMessage OnDamage has no receiver!", errors);
    }
}
