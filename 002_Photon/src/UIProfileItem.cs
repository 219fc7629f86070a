/*
 * Shows a locally stored server profile: name, level, experience with a progress bar, money,
 * special resource and an avatar. The avatar is fetched through a chain of social platforms, where
 * each step hands its result to the next callback until a texture or the default picture is set.
 * Selecting the profile records an analytics click, then imports the profile and restarts.
 */
using System;
using System.Linq;
using UnityEngine;
using Vellatix;
using Vellatix.Social;

public class UIProfileItem : UIListItem
{
	[SerializeField]
	private UILabel _userName;
	[SerializeField]
	private UILabel _level;
	[SerializeField]
	private UILabel _experience;
	[SerializeField]
	private UISlider _experienceSlider;
	[SerializeField]
	private UILabel _money;
	[SerializeField]
	private UILabel _trophies;
	[SerializeField]
	private UITexture _avatarPic;
	[SerializeField]
	private Texture _defaultAvatarPic;

	private LocalServerProfile _profile;

	protected override void UpdateItem()
	{
		_profile = item as LocalServerProfile;
		_userName.text = _profile.userName;
		_level.text = _profile.level.ToString();
		_experience.text = _profile.experience.ToString();
		int neededExperience = _levelResource.GetExperience(_profile.level);
		// A zero requirement would divide by zero, so the bar is emptied and the profile's first
		// identity is logged instead. Otherwise, 150 experience against 600 needed gives a bar of
		// 0.25.
		if(neededExperience == 0)
		{
			_experienceSlider.sliderValue = 0;
			Debug.LogError(string.Format("fbid: {0}", _profile.identities[0]));
		}
		else
		{
			_experienceSlider.sliderValue = (float)_profile.experience / neededExperience;
		}
		_money.text = _profile.money.ToString();
		_trophies.text = _profile.specialResource.ToString();
		RefreshAvatar();
	}

	/// <summary>
	/// Static, so the first level resource found is cached once and shared by every profile item.
	/// </summary>
	private static LevelGameResourceInfo _levelRes;

	private LevelGameResourceInfo _levelResource
	{
		get
		{
			if(_levelRes == null)
			{
				_levelRes = Assets.GetItems<LevelGameResourceInfo>().First();
			}
			return _levelRes;
		}
	}

	private void SelectProfile()
	{
		AnalyticsHelper.ClickEvent("Select Profile", "Select: " + _profile.userName);
		ProfileSynchronizer.ImportAndRestart(_profile);
	}

	public void RefreshAvatar()
	{
		SocialPlatformInfo facebookPlatform = SocialController.GetFacebookPlatform();
		if(facebookPlatform.Implemented())
		{
			Debug.Log("Check FB avatar");
			var social = SocialPlatforms.GetSocial(facebookPlatform);
			Debug.Log("Get FB avatar");
			// Uses the profile's second identity. The reply goes to OnFacebookGetAvatar, which
			// tries the other platforms when it gets null.
			social.GetAvatar(_profile.identities[1], OnFacebookGetAvatar);
		}
		else
		{
			OnFacebookGetAvatar(null);
		}
	}

	private void OnFacebookGetAvatar(Texture avatar)
	{
		if(avatar != null)
		{
			OnGetAvater(avatar);
		}
		else
		{
			SocialPlatformInfo gameCenterPlatform = SocialController.GetGameCenterPlatform();
			SocialPlatformInfo googlePlayPlatform = SocialController.GetGooglePlayPlatform();
			// Game Center is checked first. If it is implemented but not logged in, Google Play is
			// not tried and the default picture is used.
			if(gameCenterPlatform.Implemented())
			{
				Debug.Log("Check GC avatar");
				var social = SocialPlatforms.GetSocial(gameCenterPlatform);
				if(social.isLoggedIn)
				{
					Debug.Log("Get GC avatar");
					social.GetAvatar(OnGetAvater);
				}
				else
				{
					OnGetAvater(null);
				}
			}
			else if(googlePlayPlatform.Implemented())
			{
				Debug.Log("Check GPGS avatar");
				var social = SocialPlatforms.GetSocial(googlePlayPlatform);
				if(social.isLoggedIn)
				{
					Debug.Log("Get GPGS avatar");
					social.GetAvatar(OnGetAvater);
				}
				else
				{
					OnGetAvater(null);
				}
			}
			else
			{
				OnGetAvater(null);
			}
		}
	}

	private void OnGetAvater(Texture avatar)
	{
		_avatarPic.mainTexture = (avatar != null) ? avatar : _defaultAvatarPic;
	}
}
