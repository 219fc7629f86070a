/*
 * Lists other-game links that are enabled and have a URL, ordered by their index.
 */
using UnityEngine;

public class UIMoreGames : MonoBehaviour {

	[SerializeField] private Transform _linksContainer;
	[SerializeField] private UIListBase _linkList;

	private AGameLink[] _aGameLinks;
	private void OnShow() {
		var links = Assets.GetItems<AGameLink>().Where(l => l.enabled && l.hasUrl);
		AGameLink[] sortedLinks = links.ToArraySorted(l => l.index);
		_linkList.UpdateList(sortedLinks);
	}
}
