/*
 * Plays a random clip from _music as background music on start.
 */
using UnityEngine;

public class MusicStart : MonoBehaviour {

	[SerializeField]
	private AudioClip[] _music;
	
	void Start () {
		Music.PlayMusic(_music.RandomItem());
	}
	

	void Update () {
	}
}
