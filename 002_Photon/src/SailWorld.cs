/*
 * The battle's world effects: sprays, splashes, explosions and the stun over a hooked ship. Each
 * is a prefab spawned from the pool at its point and despawned after its time; the abilities'
 * effects are launched from it too.
 */
using PathologicalGames;
using UnityEngine;

[RequireComponent(typeof(SpawnPool))]
public class SailWorld : MonoBehaviour
{
	private static SailWorld _instance;

	public static SailWorld instance
	{
		get { return _instance; }
	}

	[SerializeField] private Transform _woodSpray;
	[SerializeField] private Transform _waterSplash;
	[SerializeField] private Transform _waterSpray;
	[SerializeField] private Transform _bigExplosion;
	[SerializeField] private Transform _veryBigExplosion;
	[SerializeField] private Transform _stun;
	[SerializeField] private float _effectTime = 2f;

	private SpawnPool _pool;

	private void Awake()
	{
		MonoBehaviourUtils.CheckInstance(this, ref _instance);
		_pool = GetComponent<SpawnPool>();
	}

	public void WoodSpray(Vector3 point)
	{
		Spawn(_woodSpray, point, transform, _effectTime);
	}

	public void WaterSplash(Vector3 point)
	{
		Spawn(_waterSplash, point, transform, _effectTime);
	}

	public void WaterSpray(Vector3 point)
	{
		Spawn(_waterSpray, point, transform, _effectTime);
	}

	public void BigExplode(Vector3 point)
	{
		Spawn(_bigExplosion, point, transform, _effectTime);
	}

	public void VeryBigExplode(Vector3 point)
	{
		Spawn(_veryBigExplosion, point, transform, _effectTime);
	}

	/// <summary>
	/// The stun effect rides on the ship for time seconds.
	/// </summary>
	public void StartStunEffect(SailMover ship, float time)
	{
		Spawn(_stun, ship.transform.position, ship.transform, time);
	}

	/// <summary>
	/// An ability's effect, launched from the pool; it goes by itself.
	/// </summary>
	public Transform Launch(Transform effect, Vector3 point, Quaternion rotation)
	{
		return _pool.Spawn(effect, point, rotation, transform);
	}

	private void Spawn(Transform effect, Vector3 point, Transform parent, float time)
	{
		_pool.Despawn(_pool.Spawn(effect, point, Quaternion.identity, parent), time);
	}
}
