/*
 * List entry for another game. UpdateItem copies the title, URL and icon from the AGameLink asset,
 * storing the name and icon directly on the label and texture. GoToGamePage logs a click before
 * opening the URL.
 */
using UnityEngine;

public class UIGameLinkItem : UIListItem
{
	private string _url;

	[SerializeField]
	private UILabel _appNameLabel;

	[SerializeField]
	private UITexture _appIcon;

	public string appURL
	{
		get
		{
			return _url;
		}
		set
		{
			_url = value;
		}
	}

	public string appName
	{
		get
		{
			return _appNameLabel.text;
		}
		set
		{
			_appNameLabel.text = value;
		}
	}

	public Texture appTexture
	{
		get
		{
			return _appIcon.mainTexture;
		}
		set
		{
			_appIcon.mainTexture = value;
		}
	}

	protected override void UpdateItem()
	{
		AGameLink link = (AGameLink)base.item;
		appName = AssetUtils.GetTitle(link);
		appURL = link.appURL;
		appTexture = link.appTexture;
	}

	private void GoToGamePage()
	{
		AnalyticsHelper.ClickEvent("More Games", "Go to: " + appName);
		Application.OpenURL(appURL);
	}
}
