/*
 * One hit: its power (times critRateK), who sent it, where it struck, and whether it skips the
 * bump it would give.
 */
using UnityEngine;

public class Damage
{
	public float power;
	public float critRateK = 1f;
	public Target sender;
	public Vector3 point;
	public bool ignorBump;
}
