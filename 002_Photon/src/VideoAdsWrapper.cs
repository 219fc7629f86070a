/*
 * Video adverts for the video-advert quests: one is shown only when the ads provider has one
 * ready, and none ever is in this player.
 */
using UnityEngine;

public static class VideoAdsWrapper
{
	public static void ShowVideoAds(QuestInfo quest)
	{
		Debug.Log("No video advert ready for " + quest);
	}
}
