/*
 * The battle's ability buttons: one list item for each ability in the battle whose AAbility the
 * player has unlocked.
 */
using UnityEngine;

public class UIActiveAbilities : MonoBehaviour
{
	[SerializeField] private UIListBase _list;

	private void Start()
	{
		_list.UpdateList(FindObjectsOfType<Ability>().Where(a => a.GetAsset<AAbility>().isUnlock));
	}
}
