/*
 * A store frame: lists the packs of its resource sold on this platform.
 */
using UnityEngine;

public class UIPurchases : MonoBehaviour
{
	[SerializeField] private GameResourceInfo _resource;
	[SerializeField] private UIListBase _list;

	private void OnShow()
	{
		_list.UpdateList(Assets.GetItems<PurchaseGameResourceInfo>().Where(p => p.Supported() && p.resource == _resource));
	}
}
