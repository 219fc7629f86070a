/*
 * An options view of a graphics level-of-detail setting: Load shows the level kept in the app
 * data under its key, a click picks the next supported level, Save keeps it.
 */
using UnityEngine;

public class UIOptionsLodKeyView : MonoBehaviour
{
	[SerializeField] private string _key;
	[SerializeField] private string _value = "";
	[SerializeField] private UILabel _label;

	private void Load()
	{
		_value = RegistryGame.LoadAppData()[_key].text ?? _value;
		ShowValue();
	}

	private void Save()
	{
		RegistryGame.LoadAppData()[_key].text = _value;
	}

	private void OnClick()
	{
		var lods = UILodInfo.GetSupportedLods().ToList();
		_value = lods[(lods.FindIndex(l => l.resourceCode == _value) + 1) % lods.Count].resourceCode;
		ShowValue();
	}

	private void ShowValue()
	{
		var lod = Assets.GetItems<UILodInfo>().FirstOrDefault(l => l.resourceCode == _value);
		_label.text = lod != null ? lod.GetTitle() : _value;
	}
}
