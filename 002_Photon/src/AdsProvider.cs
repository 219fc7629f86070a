/*
 * The base of an ads network's wrapper: it starts the network, loads a fullscreen advert ahead
 * and shows it.
 */
using UnityEngine;

public abstract class AdsProvider : MonoBehaviour
{
	public abstract void InitProvider();

	public abstract void PreloadFullscreen();

	public abstract void ShowFullscreen();
}
