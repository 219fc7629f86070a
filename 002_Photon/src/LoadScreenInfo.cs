/*
 * Derives from Asset and adds no members of its own.
 */
using UnityEngine;

public class LoadScreenInfo : Asset
{
}
