/*
 * The profile's ability slots: which ability is active in each slot, kept in the profile data.
 */
using UnityEngine;

public class AbilityContainer : MonoBehaviour
{
	public AAbility GetActiveAbility(int slot)
	{
		return RegistryGame.LoadProfileData()["abilities"][slot.ToString()].GetAsset<AAbility>();
	}
}
