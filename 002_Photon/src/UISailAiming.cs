/*
 * Draws a flat firing-arc sector for each enabled battery of the player's ship, and an aim marker
 * for each nearby enemy that a battery can reach. A TargetDefined message restarts the whole
 * process: old markers and sectors are destroyed, and a coroutine caches the new ship, its enabled
 * batteries and its cannon range. The coroutine builds the sectors, then on every physics step
 * refreshes sectors and markers until that ship's Target is destroyed. Markers and sectors are
 * tracked in two lists, and clear() empties both, so each object is destroyed exactly once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UISailAiming : MonoBehaviour
{
    [SerializeField] private Transform _aimSource;
    [SerializeField] private Material _fixedSectorMaterial;
    [SerializeField] private Material _inactiveSectorMaterial;
    [SerializeField] private Color _fixedSectorColor = Color.white;
    [SerializeField] private Color _inactiveSectorColor = Color.white;
    [SerializeField] private Color _aimUnready;
    [SerializeField] private Color _aimReady;
    
    private Transform _transform;
    /// <summary>
    /// The player's own Target. It is skipped when markers are placed, and its party decides who
    /// counts as an enemy.
    /// </summary>
    private Target _me;
    private Transform _meTransform;
    private Ship _ship;
    private SailShip _sail;
    private Battery[] _batteries;

    /// <summary>
    /// Multiplier read from the ship's CannonRange skill. Sector lengths are 70% of this value.
    /// </summary>
    private float _cannonRange;

    /// <summary>
    /// One entry per enemy that currently shows a marker. Entries are looked up by target, so each
    /// target has at most one marker.
    /// </summary>
    private readonly List<AimData> _aimList = new List<AimData>(20);
    private readonly List<SectorData> _sectorList = new List<SectorData>(2);
    private Transform _root;

    /// <summary>
    /// Pairs a target with the cloned marker Transform that points at it.
    /// </summary>
    private class AimData
    {
        public Target target;
        public Transform transform;
    }

    /// <summary>
    /// Caches a battery's transform and its sector's renderer, so the per-step update avoids
    /// repeated lookups.
    /// </summary>
    private class SectorData
    {
        public Battery battery;
        public Transform batteryTransform;
        public Sector sector;
        public Renderer sectorRenderer;
    }

    private void Awake()
    {
        _transform = transform;
        // Every aim marker is parented under this root, and OnDestroy removes the root with
        // everything under it.
        TransformUtils.RecreateChild(_transform, ref _root, "aiming");
    }

    private void Start()
    {
        // Shown again after the pause, the controls aim at once for the ship already current.
        var ships = ProfileSailShips.instance;
        if (ships != null && ships.currentPlayerShip != null)
        {
            OnTargetDefined(ships.currentPlayerShip.me);
        }
    }

    private void OnEnable()
    {
        Messenger.AddListener<Target>(ProfileSailShips.EventType.TargetDefined, OnTargetDefined);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener<Target>(ProfileSailShips.EventType.TargetDefined, OnTargetDefined);
    }

    private void OnDestroy()
    {
        // The sectors stand in the scene, not under this object, so they are destroyed here.
        clear();
        if (_root != null)
        {
            Destroy(_root.gameObject);
        }
    }

    private void OnTargetDefined(Target target)
    {
        // Stopping the old coroutine before clearing keeps a loop for the previous ship from
        // touching lists that are being rebuilt.
        StopAllCoroutines();
        clear();
        StartCoroutine(coUpdate(target));
    }

    private IEnumerator coUpdate(Target target)
    {
        _me = target;
        _meTransform = target.transform;
        _sail = target.GetComponent<SailShip>();
        _ship = _sail.GetParentComponent<Ship>();
        // Only batteries enabled at this moment get sectors and can aim. A battery enabled later
        // is ignored until the next TargetDefined.
        _batteries = _ship.GetComponentsInChildren<Battery>().Where(b => b.enabled).ToArray();

        _cannonRange = ASkill.CannonRange.GetK(_ship);

        createSectors();

        // Waiting for the end of the frame gives the new sectors one frame to exist before the
        // first update.
        yield return new WaitForEndOfFrame();

        // Unity's bool conversion ends the loop once the ship's Target is destroyed. The loop then
        // clears the sectors and markers it made.
        while (_me)
        {
            updateSectors();
            updateAimings();
            yield return new WaitForFixedUpdate();
        }

        clear();
    }

    private void createSectors()
    {
        foreach (Battery battery in _batteries)
        {
            var sectorGo = new GameObject("FixedSector");
            sectorGo.transform.AttachToScene();

            Sector sector = sectorGo.AddComponent<Sector>();
            sector.innerRadius = 10;
            // Starts at full length. updateSectors then shrinks the sector according to recharge
            // progress.
            sector.outerRadius = _cannonRange * 0.7f;
            sector.startAngle = -30f;
            sector.angle = 60f;
            sector.color = _fixedSectorColor;
            sector.material = _fixedSectorMaterial;

            _sectorList.Add(new SectorData
            {
                battery = battery,
                batteryTransform = battery.transform,
                sector = sector,
                sectorRenderer = sector.renderer
            });
        }
    }

    private void clear()
    {
        foreach (AimData aimData in _aimList)
        {
            Destroy(aimData.transform.gameObject);
        }
        _aimList.Clear();

        foreach (SectorData sectorData in _sectorList)
        {
            Destroy(sectorData.sector.gameObject);
        }
        _sectorList.Clear();
    }

    private void updateSectors()
    {
        foreach (SectorData sectorData in _sectorList)
        {
            Battery battery = sectorData.battery;
            if (battery == null)
            {
                Debug.LogWarning("No battery");
                continue;
            }

            Sector sector = sectorData.sector;
            Transform batteryTransform = sectorData.batteryTransform;
            Renderer sectorRenderer = sectorData.sectorRenderer;
            
            sector.position = batteryTransform.position.ChangeY(2f);
            sector.rotation = Quaternion.LookRotation(Vector3.up, batteryTransform.forward);

            float progress = battery.rechargeProgress;
            // Length grows with recharge. For example, innerRadius 10, _cannonRange 50 and
            // progress 0.5 give Lerp(10, 35, 0.5) = 22.5.
            sector.outerRadius = Mathf.Lerp(sector.innerRadius, _cannonRange * 0.7f, progress);
            // Values just under 1 already count as loaded, so the sector switches to the fixed
            // look slightly before progress reaches exactly 1.
            if (progress > 0.99f)
            {
                sectorRenderer.material = _fixedSectorMaterial;
                sector.color = _fixedSectorColor;
            }
            else
            {
                sectorRenderer.material = _inactiveSectorMaterial;
                sector.color = _inactiveSectorColor;
            }
        }
    }

    private void updateAimings()
    {
        // Removals are collected here and applied after the loops, so _aimList is never changed
        // while it is being enumerated.
        var removeQueue = new LinkedList<AimData>();

        foreach (Target target in Target.targets)
        {
            if (target == _me)
            {
                continue;
            }

            // May be null. A marker is created only once a battery finds an aiming point.
            AimData aimData = _aimList.FirstOrDefault(d => d.target == target);

            Vector3 direction = target.position - _meTransform.position;

            // Allies, and targets farther than 80 units (squared distance above 6400), lose any
            // marker they have.
            if (target.party == _me.party ||
                direction.sqrMagnitude > 80*80)
            {
                if (aimData != null)
                {
                    removeQueue.AddLast(aimData);
                }
                continue;
            }

            bool canFire = false;
            foreach (Battery battery in _batteries)
            {
                Vector3 aimPoint;
                // Only the first battery that returns an aiming point is used, because of the
                // break below.
                if (battery.GetAimingPoint(target.position, target.velocity, out aimPoint))
                {
                    // Pins the point to a fixed height before the marker is created or smoothed
                    // toward it.
                    aimPoint.y = 1f;
                    if (aimData == null)
                    {
                        var marker = _aimSource.Clone();
                        marker.parent = _root;
                        marker.position = aimPoint;
                        aimData = new AimData
                        {
                            target = target,
                            transform = marker
                        };
                        _aimList.Add(aimData);
                    }
                    Transform aimTransform = aimData.transform;
                    // Moves a quarter of the way-per-second toward the new point (rate
                    // deltaTime*4), so the marker glides instead of jumping. Its height is then
                    // forced to 0.1.
                    aimTransform.position = Vector3.Lerp(aimTransform.position, aimPoint, Time.deltaTime * 4).ChangeY(0.1f);
                    direction.y = 0;
                    aimTransform.rotation = Quaternion.Slerp(
                        aimTransform.rotation,
                        Quaternion.LookRotation(Vector3.up, direction), Time.deltaTime * 4);
                    canFire = true;

                    // Colours this target's marker. It shows the ready colour only when the
                    // battery has a fire point and the ship's enemies within battery.range include
                    // the target.
                    foreach (AimData a in _aimList)
                    {
                        if (a.target == target)
                        {
                            Vector3 firePoint;
                            if (battery.GetFirePoint(target.position, target.velocity, out firePoint))
                            {
                                if (battery.ship.me.GetEnemies(battery.range).Contains(target))
                                {
                                    a.transform.renderer.material.color = _aimReady;
                                }
                                else
                                {
                                    a.transform.renderer.material.color = _aimUnready;
                                }
                            }
                            else
                            {
                                a.transform.renderer.material.color = _aimUnready;
                            }
                        }
                    }

                    break;
                }
            }

            // No battery could aim at this target, so its existing marker is queued for removal.
            if (!canFire)
            {
                if (aimData != null)
                {
                    removeQueue.AddLast(aimData);
                }
            }
        }

        // Catches markers whose target has been destroyed. Those targets no longer appear in
        // Target.targets, so the loop above never reaches them.
        foreach (AimData aimData in _aimList.Where(d => d.target == null))
        {
            removeQueue.AddLast(aimData);
        }
        
        foreach (AimData aimData in removeQueue)
        {
            Destroy(aimData.transform.gameObject);
            _aimList.Remove(aimData);
        }
    }
}
