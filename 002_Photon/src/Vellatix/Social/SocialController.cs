/*
 * The social platforms (Facebook, Game Center, Google Play) as catalogue items, each implemented
 * only on the platforms its data names; SocialPlatforms gives a platform's sign-in service.
 */
using System;
using UnityEngine;

namespace Vellatix.Social
{
	public class SocialPlatformInfo : Asset, IPlatformed
	{
		public PlatformsData platforms = new PlatformsData { platforms = new RuntimePlatform[0] };

		public PlatformsData GetPlatformsData()
		{
			return platforms;
		}

		public bool Implemented()
		{
			return this.Supported();
		}
	}

	public interface ISocial
	{
		bool isLoggedIn { get; }
		event Action LoggedIn;
		void GetAvatar(Action<Texture> callback);
		void GetAvatar(string id, Action<Texture2D> callback);
	}

	public static class SocialController
	{
		public static SocialPlatformInfo GetFacebookPlatform()
		{
			return Assets.GetItem<SocialPlatformInfo>("Facebook");
		}

		public static SocialPlatformInfo GetGameCenterPlatform()
		{
			return Assets.GetItem<SocialPlatformInfo>("GameCenter");
		}

		public static SocialPlatformInfo GetGooglePlayPlatform()
		{
			return Assets.GetItem<SocialPlatformInfo>("GooglePlay");
		}
	}

	public static class SocialPlatforms
	{
		/// <summary>
		/// The platform's sign-in service; none is built into this player.
		/// </summary>
		public static ISocial GetSocial(SocialPlatformInfo platform)
		{
			return null;
		}
	}
}
