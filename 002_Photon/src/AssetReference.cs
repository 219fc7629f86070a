/*
 * An asset that stands for another one: icon loading follows target instead of using its own
 * resources.
 */
using UnityEngine;

public class AssetReference : Asset
{
    public Asset target;
}
