/*
 * A catalogue item: a port of the world map, at a cell. Its "port" asset holds the port's prefab (a
 * PortPrefab), and its enabled objects are the port objects open there, saved in the item's profile
 * data; the catalogue lists those open at first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PortCellInfo : Asset
{
	public Asset port;
	public QuestInfo.Cell cell = new QuestInfo.Cell();
	[SerializeField] Asset[] _enabledObjects;

	Asset[] _loadedObjects;

	public IEnumerable<Asset> enabledObjects
	{
		get { return _loadedObjects ?? _enabledObjects; }
	}

	public void Load()
	{
		_loadedObjects = GetInNode("enabledObjects", n => n.text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => (Asset)s).ToArray(), _enabledObjects);
	}

	public void Save()
	{
		node["enabledObjects"].text = string.Join(",", enabledObjects.Select(a => a.name).ToArray());
	}
}
