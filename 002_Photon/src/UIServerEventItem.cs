/*
 * Shows a server event's sender name and country flag. Both widgets are optional and are skipped
 * when not assigned.
 */
using UnityEngine;

public class UIServerEventItem : UIListItem
{
	[SerializeField]
	private UILabel _titleLabel;
	[SerializeField]
	private UITexture _icon;

	protected override void UpdateItem()
	{
		ServerEvent serverEvent = (ServerEvent)item;
		if(_titleLabel != null)
		{
			_titleLabel.text = serverEvent.senderName;
		}
		if(_icon != null)
		{
			SetIcon(GameServerManager.instance.LoadFlagTexture(serverEvent.senderCountryCode));
		}
	}

	private void SetIcon(Texture2D icon)
	{
		// When the country code yields no flag texture, the default avatar is used instead.
		if(icon == null)
		{
			icon = Assets.GetSingleton<DefaultAssets>().Load<Texture2D>("avatar");
		}
		_icon.mainTexture = icon;
	}
}
