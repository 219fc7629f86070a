/*
 * Fleet screen with a ships tab and a hold tab. The hold lists only goods with a positive count.
 * Selecting a good swaps the capacity panel for that good's description. Removing goods opens a
 * count picker capped at the stored amount, then rebuilds the list and carries the old selection
 * over.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMapFleet : MonoBehaviour {

	[SerializeField] private GameObject _shipsRoot;
	[SerializeField] private UIListBase _shipsList;
	
	[SerializeField] private GameObject _goodsRoot;
	[SerializeField] private UIListBase _goodsList;
	
	[SerializeField] private GameObject _goodDescriptionRoot;
	[SerializeField] private UILabel _goodDescription;
	[SerializeField] private GameObject _capacityRoot;

	[SerializeField] private UICountView _countView;

	private GoodInfo _selectedGood;
	private bool _recreatedList;


	private void Ships() {
		
		_shipsRoot.SetActive(true);
		_countView.gameObject.SetActive(false);
		
		_goodsRoot.SetActive(false);
		_capacityRoot.SetActive(true);
		_goodDescriptionRoot.SetActive(false);

		_shipsList.UpdateListImmediate(Profile.instance.ships);
	}
	
	private void Hold() {
		_shipsRoot.SetActive(false);
		_countView.gameObject.SetActive(false);

		_goodsRoot.SetActive(true);
		UpdateGoods(true);
	}

	private void ClickRemoveGood() {
		MapGoodItem item = (MapGoodItem) _goodsList.selectedItem;
		if (item == null) {
			Debug.LogWarning("no good selected!!");
			return;
		}

		// The picker's upper bound is the good's current cargo count, so the player can remove at
		// most what is stored.
		ProfileCargo cargo = Profile.instance.GetComponent<ProfileCargo>();
		int itemCount = cargo.GetCount(item.good);
		_countView.gameObject.SetActive(true);
		_countView.maxCount = itemCount;
		_countView.UpdateCount();
	}

	private void DiscardRemoveGood() {
		_countView.gameObject.SetActive(false);
	}

	private void AcceptRemoveGood() {
		// The picker is hidden before the selection check, so it closes even when no good is
		// selected.
		_countView.gameObject.SetActive(false);
		MapGoodItem item = (MapGoodItem) _goodsList.selectedItem;
		if (item == null) {
			Debug.LogWarning("no good selected!!");
			return;
		}

		ProfileCargo cargo = Profile.instance.GetComponent<ProfileCargo>();
		cargo.Remove(item.good, _countView.count);
		UpdateGoods(false);
	}

	
	private void UpdateGoods(bool resetPosition) {

		// Goods with a zero count are left out, so a good that was fully removed drops off the
		// list.
		List<MapGoodItem> items = Profile.instance.GetComponent<ProfileCargo>().goods.Where(p=>p.Value > 0).Select(p => {
			var newItem = new MapGoodItem();
			newItem.good = p.Key;
			newItem.count = p.Value;
			return newItem;
		}).ToList();

		GoodInfo oldGood = _selectedGood;
		// Cleared before the rebuild so that, if the list restores the old good as its selection,
		// SelectedItemChanged treats it as a fresh pick rather than a repeat click that deselects.
		_selectedGood = null;
		_goodsList.UpdateListImmediate(items, resetPosition,
		                               items.FirstIndexOf(g => g.good == oldGood));
	}
	
	
	
	private void SelectedItemChanged(UIListBase list) {
		if (list == _goodsList) {
			MapGoodItem item = (MapGoodItem) list.selectedItem;
			// Picking the good that is already selected clears the selection, so a second click
			// hides the description again.
			if (item != null && item.good == _selectedGood) {
				list.selectedItem = null;
				return;
			}

			OnGoodChange(item);
		}
	}
	
	private void OnGoodChange(MapGoodItem item) {
		bool isEmpty = item == null;
		_selectedGood = isEmpty ? null : item.good;
		_goodDescriptionRoot.SetActive(!isEmpty);
		_capacityRoot.SetActive(isEmpty);
		if (isEmpty)
			return;
		_goodDescription.text = AssetUtils.GetDescription(item.good);
	}
	
}
