/*
 * Keeps the music source's volume at StartGame.MusicVolume times MusicVolumeDown every frame, and
 * caches clips loaded from Sounds/ by name, null results included.
 */
using System.Collections.Generic;
using UnityEngine;

public class Sounds : MonoBehaviour
{
	public static Sounds Self;
	public AudioSource Source;
	public AudioSource SourceSounds;
	public AudioClip[] Music;
	public float MusicVolumeDown = 1f;

	static Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();

	void Awake()
	{
		Self = this;
	}

	void Update()
	{
		Source.volume = StartGame.MusicVolume * MusicVolumeDown;
	}

	public static AudioClip GetSound(string name)
	{
		AudioClip clip;
		if (!sounds.TryGetValue(name, out clip))
		{
			clip = Resources.Load("Sounds/" + name) as AudioClip;
			sounds[name] = clip;
		}
		return clip;
	}
}
