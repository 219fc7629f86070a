/*
 * The fleet's hold: how many of each good the player carries, kept in the profile data. Each change
 * raises Profile's CargoChanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProfileCargo : MonoBehaviour
{
	private Node data
	{
		get { return RegistryGame.LoadProfileData()["cargo"]; }
	}

	public IDictionary<GoodInfo, int> goods
	{
		get { return Assets.GetItems<GoodInfo>().ToUniqueDictionary(g => g, g => GetCount(g)); }
	}

	public int GetCount(GoodInfo good)
	{
		return data.GetInChildOrDefault(good.name, n => int.Parse(n.text), 0);
	}

	public void Add(GoodInfo good, int count)
	{
		int held = GetCount(good);
		data[good.name].text = (held + count).ToString();
		Messenger.Invoke(Profile.EventType.CargoChanged);
	}

	/// <summary>
	/// Takes goods out of the hold, down to none.
	/// </summary>
	public void Remove(GoodInfo good, int count)
	{
		int held = GetCount(good);
		data[good.name].text = Mathf.Max(0, held - count).ToString();
		Messenger.Invoke(Profile.EventType.CargoChanged);
	}
}
