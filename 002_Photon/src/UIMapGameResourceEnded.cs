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
		var s = Profile.instance;
        bool travelResFlag = s.travelRes <= 0;
        bool battleResFlag = s.battleRes <= 0;
		if (!travelResFlag && !battleResFlag) { //if resource restored
			Debug.Log("U don't need resources");
			UI.instance.ShowPrev(ShowOptions.HideImmediate | ShowOptions.Force);
			return;
		}
		
		_priceContinueLabel.text = string.Format("-{0}", s.continueMapPrice);

		PortCellInfo resInfo = Map.instance.GetLastVisitedPort();
        // When both supplies are out, the battle message and battle icon are the ones shown.
        _messageLabel.text = battleResFlag ? TextGame.NoMoreBattleResource(resInfo) : TextGame.NoMoreTravelResource(resInfo);
        this._resourceTexture.mainTexture = battleResFlag ? this._noBattleResourceIconAsset.LoadTexIcon() : _noTravelResourceIconAsset.LoadTexIcon();
	}

	private void Accept() {
		var s = Profile.instance;
		int price = s.continueMapPrice;
		// With too little special resource the purchase screen opens and this prompt stays up; for
		// example, specRes 3 against a price of 5.
		if (s.specRes < price) {
			UIGame.instance.ShowGetMoreSpecRes(ShowOptions.None);
			return;
		}

		s.specRes -= price;
		// Both supplies are refilled to their maximums, not just the one that ran out.
		s.battleRes = s.maxBattleRes;
		s.travelRes = s.maxTravelRes;
		UI.instance.ShowPrev(ShowOptions.HideImmediate | ShowOptions.Force);
	}
	
	private void Discard() {
		UI.instance.ShowPrev(ShowOptions.HideImmediate | ShowOptions.Force);
		var m = Map.instance;
		m.BackToPort(m.GetLastVisitedPort());
	}
}
