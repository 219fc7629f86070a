/*
 * An options view of a graphics level-of-detail setting: Load shows the value kept in the app
 * data under its key, Save keeps it.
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
		_label.text = _value;
	}

	private void Save()
	{
		RegistryGame.LoadAppData()[_key].text = _value;
	}
}
