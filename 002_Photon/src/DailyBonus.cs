/*
 * The daily bonus module: the seconds until the next daily bonus. The game places none, so
 * AppModules finds none.
 */
using UnityEngine;

public class DailyBonus : MonoBehaviour
{
	public float timeToDailyBonus;
}
