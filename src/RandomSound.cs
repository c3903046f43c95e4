/*
 * Play assigns one clip, picked at random from clips, to source and starts it; Stop halts source.
 */
using UnityEngine;

// on the Music object
public class RandomSound : MonoBehaviour
{
	public AudioClip[] clips;
	public AudioSource source;

	public void Play()
	{
		source.clip = clips[Random.Range(0, clips.Length)];
		source.Play();
	}

	public void Stop()
	{
		source.Stop();
	}
}
