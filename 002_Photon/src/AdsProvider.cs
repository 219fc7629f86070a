/*
 * The base of an ads network's wrapper, the game's ads module: it starts the network and loads a
 * fullscreen advert ahead at start, tells whether one is ready and shows it.
 */
using UnityEngine;

public abstract class AdsProvider : MonoBehaviour
{
	public abstract void InitProvider();

	public abstract void PreloadFullscreen();

	public abstract void ShowFullscreen();

	public abstract bool IsFullscreenReady();

	private void Start()
	{
		InitProvider();
		PreloadFullscreen();
	}
}
