/*
 * List entry for a language, showing its icon texture (or a default one) and its title.
 */
using Vellatix;
using UnityEngine;

public class UILanguageItem : UIListItem
{
	[SerializeField]
	private UITexture _icon;

	[SerializeField]
	private UILabel _header;

	protected override void UpdateItem()
	{
		LanguageInfo languageInfo = (LanguageInfo)base.item;
		_icon.mainTexture = AssetUtils.LoadTexIconOrDefault(languageInfo);
		_header.text = AssetUtils.GetTitle(languageInfo);
	}
}
