/*
 * On Start, plays a random clip from sounds on the attached AudioSource, stepping down to an
 * earlier entry when the pick is null; plays nothing if none remains.
 */
using UnityEngine;
using System;

public class RandomAudioGenerator : MonoBehaviour
{
	public AudioClip[] sounds;
	public int count;
	public int soundID;

	// Use this for initialization
	void Start ()
	{
		count = sounds.Length;
		if (count == 0)
			return;
		soundID = UnityEngine.Random.Range (0,count);
		while (sounds [soundID] == null) {
			soundID--;
			if (soundID < 0)
				break;
		}
		if (soundID < 0)
			return;

		this.GetComponent<AudioSource>().clip = sounds[soundID];
		this.GetComponent<AudioSource>().Play();
	}
}
