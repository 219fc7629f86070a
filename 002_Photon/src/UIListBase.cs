/*
 * A UI list: one clone of an item prefab for each item, under the container. The prefab is the
 * one whose UIListItemType fits the item, else the default one; each clone is named after its
 * item (an object's name, a value, else its index). Changing the selection, or a rebuild that
 * loses it, sends SelectedItemChanged(list) up the hierarchy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIListBase : MonoBehaviour
{
	[SerializeField] private Transform _container;
	[SerializeField] private UIListItem _itemPrefab;
	[SerializeField] private UIListItem[] _itemPrefabs = new UIListItem[0];

	private readonly List<UIListItem> _items = new List<UIListItem>();
	private object _selectedItem;

	protected IList<UIListItem> listItems
	{
		get { return _items; }
	}

	public object selectedItem
	{
		get { return _selectedItem; }
		set
		{
			_selectedItem = value;
			foreach (var listItem in _items)
			{
				listItem.SetSelected(value != null && Equals(listItem.item, value));
			}
			SendMessageUpwards("SelectedItemChanged", this, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void UpdateList(IEnumerable items)
	{
		UpdateListImmediate(items);
	}

	public void UpdateList(IEnumerable items, bool resetPosition, object selected)
	{
		UpdateListImmediate(items, resetPosition, selected);
	}

	public void UpdateListImmediate(IEnumerable items)
	{
		UpdateListImmediate(items, true, null);
	}

	/// <summary>
	/// Selects the item at selectedIndex, or nothing when it is negative.
	/// </summary>
	public void UpdateListImmediate(IEnumerable items, bool resetPosition, int selectedIndex)
	{
		var list = new List<object>();
		foreach (var item in items)
		{
			list.Add(item);
		}
		UpdateListImmediate(list, resetPosition, selectedIndex >= 0 && selectedIndex < list.Count ? list[selectedIndex] : null);
	}

	public void UpdateListImmediate(IEnumerable items, bool resetPosition, object selected)
	{
		foreach (var old in _items)
		{
			old.gameObject.SetActive(false);
			Destroy(old.gameObject);
		}
		_items.Clear();
		var hadSelection = _selectedItem != null;
		_selectedItem = null;

		var container = _container != null ? _container : transform;
		foreach (var item in items)
		{
			var listItem = GetPrefab(item).Clone();
			listItem.name = item is UnityEngine.Object ? ((UnityEngine.Object)item).name : item is IConvertible ? Convert.ToString(item) : _items.Count.ToString();
			listItem.transform.SetParent(container, false);
			listItem.gameObject.SetActive(true);
			_items.Add(listItem);
			listItem.Init(this, item);
		}
		Reposition();

		if (selected != null || hadSelection)
		{
			selectedItem = selected;
		}
	}

	/// <summary>
	/// Shows every item again.
	/// </summary>
	public void UpdateViews()
	{
		foreach (var listItem in _items)
		{
			listItem.Redraw();
		}
	}

	public Component GetListItem(object item)
	{
		return _items.Find(i => Equals(i.item, item));
	}

	protected virtual void Reposition()
	{
	}

	private UIListItem GetPrefab(object item)
	{
		foreach (var prefab in _itemPrefabs)
		{
			var attribute = prefab.GetType().GetCustomAttribute<UIListItemTypeAttribute>();
			if (attribute != null && item != null && attribute.type.IsInstanceOfType(item))
			{
				return prefab;
			}
		}
		return _itemPrefab;
	}
}
