/*
 * Maps each SoundType to a clip from the inspector array and plays clips through static calls on
 * the most recently awoken instance. Those calls cover one-shot effects, stopping the effects
 * source, and starting music, with each play gated by UserData's mute flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// the scene's clips by SoundType
public class GameSoundManager : MonoBehaviour
{
	[Serializable]
	public struct SoundClip
	{
		public SoundType type;
		public AudioClip clip;
	};

	public SoundClip[] sounds;
	public AudioSource effects;
	public AudioSource music;

	private static GameSoundManager instance;
	private Dictionary<SoundType, AudioClip> clips;

	void Awake()
	{
		instance = this;
		clips = new Dictionary<SoundType, AudioClip>();
		// If a type appears twice in sounds, the later entry's clip wins.
		foreach (SoundClip sound in sounds) {
			clips[sound.type] = sound.clip;
		}
	}

	private static AudioClip Clip(SoundType type)
	{
		AudioClip clip;
		// Returns null when no instance has woken yet (or it has been destroyed) or when the type
		// has no clip. In that case PlaySound and StopPlaying do nothing.
		return instance && instance.clips.TryGetValue(type, out clip) ? clip : null;
	}

	public static void PlaySound(SoundType type)
	{
		AudioClip clip = Clip(type);
		if (clip && !UserData.LoadedInstance.isSoundMuted) {
			instance.effects.PlayOneShot(clip);
		}
	}

	// a one-shot stops only with the whole effects source
	public static void StopPlaying(SoundType type)
	{
		if (Clip(type)) {
			instance.effects.Stop();
		}
	}

	public static void PlayMusic()
	{
		if (instance && instance.music && !UserData.LoadedInstance.isMusicMuted) {
			instance.music.Play();
		}
	}
}
