/*
 * One hit: its power (times critRateK), who sent it, and whether it skips the bump it would give.
 */
public class Damage
{
	public float power;
	public float critRateK = 1f;
	public Target sender;
	public bool ignorBump;
}
