/*
 * A single public bool that other code or the inspector sets and reads.
 */
using UnityEngine;

public class BoolFlagScript : MonoBehaviour 
{
	public bool flag;
}
