/*
 * What a ship picks up from the sea: goods for its hold, health for its life.
 */
using UnityEngine;

public class Harvester : MonoBehaviour
{
	public bool collectGoods;
	public bool collectHealth;
}
