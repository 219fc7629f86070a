/*
 * A named tree of saved values. Each node holds one JSON value (bool, number, string, or a list of
 * numbers for a vector or rotation) and its children by name; reading a missing child through the
 * indexer creates it. A node is stored as MiniJSON's list form [name, value, [child, child, ...]].
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Vellatix.Json;

public class Node
{
	readonly string _name;
	object _value;
	Node _parent;
	readonly List<Node> _children = new List<Node>();

	public Node(string name)
	{
		_name = name;
	}

	public Node(IList list)
	{
		_name = (string)list[0];
		_value = list.Count > 1 ? list[1] : null;
		var children = list.Count > 2 ? list[2] as IList : null;
		if (children != null) {
			foreach (IList child in children) {
				add(new Node(child));
			}
		}
	}

	public string name { get { return _name; } }

	public Node parent { get { return _parent; } }

	public IEnumerable<Node> children { get { return _children; } }

	public Node this[string key]
	{
		get {
			var child = find(key);
			return child ?? add(new Node(key));
		}
	}

	public bool boolean
	{
		get { return _value != null && Convert.ToBoolean(_value, CultureInfo.InvariantCulture); }
		set { _value = value; }
	}

	public string text
	{
		get { return _value != null ? Convert.ToString(_value, CultureInfo.InvariantCulture) : null; }
		set { _value = value; }
	}

	public Asset asset
	{
		set { _value = (string)value; }
	}

	/// <summary>
	/// Stored as [x, y, z]; zero when the node holds none.
	/// </summary>
	public Vector3 vector3
	{
		get {
			var n = numbers(3);
			return n != null ? new Vector3(n[0], n[1], n[2]) : Vector3.zero;
		}
		set { _value = new List<object> { value.x, value.y, value.z }; }
	}

	/// <summary>
	/// Stored as [x, y, z, w]; the identity when the node holds none.
	/// </summary>
	public Quaternion quaternion
	{
		get {
			var n = numbers(4);
			return n != null ? new Quaternion(n[0], n[1], n[2], n[3]) : Quaternion.identity;
		}
		set { _value = new List<object> { value.x, value.y, value.z, value.w }; }
	}

	/// <summary>
	/// Stored as a list of numbers; empty when the node holds none.
	/// </summary>
	public int[] int32Array
	{
		get {
			var list = _value as IList;
			var result = new int[list != null ? list.Count : 0];
			for (int i = 0; i < result.Length; i++) {
				result[i] = Convert.ToInt32(list[i], CultureInfo.InvariantCulture);
			}
			return result;
		}
		set { _value = new List<int>(value); }
	}

	public T GetAsset<T>() where T : Asset
	{
		return string.IsNullOrEmpty(text) ? null : Assets.GetItem<T>(text);
	}

	public bool HaveChildren(string key)
	{
		return find(key) != null;
	}

	public int ChildrenCount()
	{
		return _children.Count;
	}

	/// <summary>
	/// Reads a child through getFunc, or gives the default when there is no such child.
	/// </summary>
	public T GetInChildOrDefault<T>(string key, Func<Node, T> getFunc, T defaultValue)
	{
		var child = find(key);
		return child != null ? getFunc(child) : defaultValue;
	}

	public bool Remove(string key)
	{
		var child = find(key);
		if (child == null) {
			return false;
		}
		child._parent = null;
		return _children.Remove(child);
	}

	public void RemoveAll()
	{
		foreach (var child in _children) {
			child._parent = null;
		}
		_children.Clear();
	}

	/// <summary>
	/// Copies the source's children, replacing those of the same name.
	/// </summary>
	public void CopyChildren(Node source)
	{
		foreach (var child in source._children) {
			Remove(child.name);
			add(new Node(child.ToArray()));
		}
	}

	public void Decode<T>(out T value) where T : ICoding
	{
		value = (T)Activator.CreateInstance(typeof(T), this);
	}

	public IList ToArray()
	{
		var children = new List<object>(_children.Count);
		foreach (var child in _children) {
			children.Add(child.ToArray());
		}
		return new List<object> { _name, _value, children };
	}

	public string ToJson()
	{
		return MiniJSON.jsonEncode(ToArray());
	}

	public override string ToString()
	{
		return ToJson();
	}

	float[] numbers(int count)
	{
		var list = _value as IList;
		if (list == null || list.Count != count) {
			return null;
		}
		var result = new float[count];
		for (int i = 0; i < count; i++) {
			result[i] = Convert.ToSingle(list[i], CultureInfo.InvariantCulture);
		}
		return result;
	}

	Node find(string key)
	{
		return _children.Find(c => c._name == key);
	}

	Node add(Node child)
	{
		child._parent = this;
		_children.Add(child);
		return child;
	}
}
