/*
 * Video adverts for the video-advert quests: the ads module shows one when it has one ready, which
 * wins the quest, and loads the next.
 */
using UnityEngine;

public static class VideoAdsWrapper
{
	public static void ShowVideoAds(QuestInfo quest)
	{
		var ads = Vellatix.AppModules.GetInstance<AdsProvider>();
		if (ads == null || !ads.IsFullscreenReady())
		{
			Debug.Log("No video advert ready for " + quest);
			return;
		}
		ads.ShowFullscreen();
		ads.PreloadFullscreen();
		Messenger.Invoke(QuestInfo.EventType.QuestWin, quest);
	}
}
