/*
 * Renders one ability slot of the local profile, where the list item is the slot index. Slots past
 * the number of unlocked, non-special abilities show the locked view. Open slots show the ability
 * active in that slot, or an empty-slot view when none is set.
 */
using System;
using System.Linq;
using UnityEngine;
using Vellatix.Social;

[UIListItemType(typeof(int))]
public class UIProfileAbilityIndexItem : UIListItem
{
	[SerializeField]
	private UISprite _icon;
	[SerializeField]
	private UILabel _header;
	[SerializeField]
	private GameObject _locked;
	[SerializeField]
	private GameObject _unlocked;
	[SerializeField]
	private GameObject _viewRoot;
	[SerializeField]
	private GameObject _emptySlotRoot;

	protected override void UpdateItem()
	{
		int index = (int)item;
		Profile profile = Profile.instance;
		AbilityContainer abilityContainer = profile.GetComponent<AbilityContainer>();
		// Counted afresh on every update. Example: with 3 such abilities, indexes 0 to 2 are open
		// and index 3 shows locked.
		int unlockAbilitiesCount = Assets.GetItems<AAbility>().Count(a => !a.isSpecial && a.isUnlock);
		if(index >= unlockAbilitiesCount)
		{
			GameObjectUtils.ChangeActive(_unlocked, false);
			GameObjectUtils.ChangeActive(_locked, true);
		}
		else
		{
			GameObjectUtils.ChangeActive(_unlocked, true);
			GameObjectUtils.ChangeActive(_locked, false);
			AAbility ability = abilityContainer.GetActiveAbility(index);
			if(ability == null)
			{
				GameObjectUtils.ChangeActive(_emptySlotRoot, true);
				GameObjectUtils.ChangeActive(_viewRoot, false);
			}
			else
			{
				GameObjectUtils.ChangeActive(_emptySlotRoot, false);
				GameObjectUtils.ChangeActive(_viewRoot, true);
				UIGameUtils.UpdateSpriteByAsset(_icon, ability);
				_header.text = AssetUtils.GetTitle(ability);
			}
		}
	}
}
