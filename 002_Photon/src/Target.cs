/*
 * Something a battle can aim at: a ship, a fort, a bomb. Enabled targets are listed in targets
 * (TargetsChanged tells when the list changes); each belongs to a party, and the others' live
 * targets are its enemies.
 */
using System.Collections.Generic;
using UnityEngine;

public class Target : MonoBehaviour
{
	public enum EventType
	{
		TargetsChanged,
	}

	private static readonly List<Target> _targets = new List<Target>();

	public static IEnumerable<Target> targets
	{
		get { return _targets; }
	}

	[SerializeField] private string _party = "";

	public string party
	{
		get { return _party; }
		set { _party = value; }
	}

	public Vector3 position
	{
		get { return transform.position; }
	}

	public Vector3 velocity
	{
		get
		{
			var body = GetComponent<Rigidbody>();
			return body != null ? body.velocity : Vector3.zero;
		}
	}

	/// <summary>
	/// The targets of other parties within range.
	/// </summary>
	public IEnumerable<Target> GetEnemies(float range)
	{
		return _targets.Where(t => t.party != party && Vector3.Distance(t.position, position) <= range).ToArray();
	}

	private void OnEnable()
	{
		_targets.Add(this);
		Messenger.Invoke(EventType.TargetsChanged);
	}

	private void OnDisable()
	{
		_targets.Remove(this);
		Messenger.Invoke(EventType.TargetsChanged);
	}
}
