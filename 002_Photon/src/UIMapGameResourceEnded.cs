/*
 * Prompt shown when travel or battle supplies run out. The player either pays special resource to
 * refill both supplies, or gives up and is sent back to the last visited port.
 */
using UnityEngine;

public class UIMapGameResourceEnded : MonoBehaviour {
	[SerializeField] private Asset _noTravelResourceIconAsset;
	[SerializeField] private Asset _noBattleResourceIconAsset;

	[SerializeField] private UILabel _priceContinueLabel;
	[SerializeField] private UILabel _messageLabel;
	[SerializeField] private UITexture _resourceTexture;

	private void OnShow()
	{
		var profile = Profile.instance;
        bool noTravelRes = profile.travelRes <= 0;
        bool noBattleRes = profile.battleRes <= 0;
		if (!noTravelRes && !noBattleRes) { //if resource restored
			Debug.Log("U don't need resources");
			UI.instance.ShowPrev(ShowOptions.HideImmediate | ShowOptions.Force);
			return;
		}
		
		_priceContinueLabel.text = string.Format("-{0}", profile.continueMapPrice);

		PortCellInfo lastPort = Map.instance.GetLastVisitedPort();
        // When both supplies are out, the battle message and battle icon are the ones shown.
        _messageLabel.text = noBattleRes ? TextGame.NoMoreBattleResource(lastPort) : TextGame.NoMoreTravelResource(lastPort);
        this._resourceTexture.mainTexture = noBattleRes ? this._noBattleResourceIconAsset.LoadTexIcon() : _noTravelResourceIconAsset.LoadTexIcon();
	}

	private void Accept() {
		var profile = Profile.instance;
		int price = profile.continueMapPrice;
		// With too little special resource the purchase screen opens and this prompt stays up; for
		// example, specRes 3 against a price of 5.
		if (profile.specRes < price) {
			UIGame.instance.ShowGetMoreSpecRes(ShowOptions.None);
			return;
		}

		profile.specRes -= price;
		// Both supplies are refilled to their maximums, not just the one that ran out.
		profile.battleRes = profile.maxBattleRes;
		profile.travelRes = profile.maxTravelRes;
		UI.instance.ShowPrev(ShowOptions.HideImmediate | ShowOptions.Force);
	}
	
	private void Discard() {
		UI.instance.ShowPrev(ShowOptions.HideImmediate | ShowOptions.Force);
		var map = Map.instance;
		map.BackToPort(map.GetLastVisitedPort());
	}
}
