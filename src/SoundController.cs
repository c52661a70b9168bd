/*
 * A singleton holding one AudioSource and the shared clips; play sets the pitch, then plays a clip
 * as a one-shot.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
	public static SoundController Instance;

	public AudioSource Source;

	public AudioClip CoinFalling;

	public AudioClip JoinBoard;

	public AudioClip Ready;

	public AudioClip StartGame;

	private void Awake()
	{
		Instance = this;
	}

	public static void play(AudioClip clip, float volume = 1f, float pitch = 1f)
	{
		// The pitch stays on the source after the call, so each call sets its own value or resets
		// it to 1.
		Instance.Source.pitch = pitch;
		Instance.Source.PlayOneShot(clip, volume);
	}
}
