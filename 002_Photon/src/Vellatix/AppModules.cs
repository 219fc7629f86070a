/*
 * Finds the app's modules: the live instance of a module's class, or null when there is none.
 */
using UnityEngine;

namespace Vellatix
{
	public static class AppModules
	{
		public static T GetInstance<T>() where T : MonoBehaviour
		{
			return Object.FindObjectOfType<T>();
		}
	}
}
