/*
 * A named point in the scene. While enabled it is listed under its key, and the finders look
 * points up by key.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix
{
	public class KeyPoint : MonoBehaviour
	{
		private static readonly List<KeyPoint> _points = new List<KeyPoint>();

		[SerializeField] private string _key = "";

		public virtual string key
		{
			get { return GetBaseKey(); }
		}

		public string GetBaseKey()
		{
			return _key;
		}

		public static KeyPoint Find(string key)
		{
			return _points.Find(p => p.key == key);
		}

		public static IEnumerable<KeyPoint> FindAll(string key)
		{
			return _points.FindAll(p => p.key == key);
		}

		public static GameObject FindGO(string key)
		{
			var point = Find(key);
			return point != null ? point.gameObject : null;
		}

		public static IEnumerable<GameObject> FindAllGO(string key)
		{
			return FindAll(key).Select(p => p.gameObject);
		}

		private void OnEnable()
		{
			_points.Add(this);
		}

		private void OnDisable()
		{
			_points.Remove(this);
		}
	}
}
