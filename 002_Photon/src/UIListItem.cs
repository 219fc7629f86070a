/*
 * One entry of a UI list: the list hands it its item and calls UpdateItem to show it. A click
 * selects it.
 */
using System;
using UnityEngine;

/// <summary>
/// Marks the item type a list item prefab shows, so a list picks the prefab by its item's type.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class UIListItemTypeAttribute : Attribute
{
	public readonly Type type;

	public UIListItemTypeAttribute(Type type)
	{
		this.type = type;
	}
}

public class UIListItem : MonoBehaviour
{
	private UIListBase _list;
	private object _item;
	private bool _selected;

	public object item
	{
		get { return _item; }
	}

	public UIListBase list
	{
		get { return _list; }
	}

	public bool selected
	{
		get { return _selected; }
		set
		{
			// Selecting goes through the list every time, so a repeat click is reported too.
			if (_list != null)
			{
				_list.selectedItem = value ? _item : null;
			}
			else
			{
				_selected = value;
			}
		}
	}

	internal void Init(UIListBase list, object item)
	{
		_list = list;
		_item = item;
		UpdateItem();
	}

	internal void Redraw()
	{
		UpdateItem();
	}

	internal void SetSelected(bool value)
	{
		_selected = value;
	}

	protected virtual void UpdateItem()
	{
	}

	private void OnClick()
	{
		selected = true;
	}
}
