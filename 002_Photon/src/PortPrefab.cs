/*
 * The look of one port: its port objects are the asset key points among its children, one for each
 * port object the port scene can show.
 */
using System.Collections.Generic;
using UnityEngine;

public class PortPrefab : MonoBehaviour
{
	public IEnumerable<AssetKeyPoint> portObjects
	{
		get { return GetComponentsInChildren<AssetKeyPoint>(); }
	}
}
