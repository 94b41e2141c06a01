// Plain stand-in for SoundManagerPro's SoundManager: keeps the music and sound-effect volumes (clamped to
// 0..1); plays nothing.
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	static float sVolumeMusic = 1.0f;
	static float sVolumeSFX = 1.0f;

	public static void SetVolumeMusic(float setVolume)
	{
		sVolumeMusic = Mathf.Clamp01(setVolume);
	}

	public static void SetVolumeSFX(float setVolume)
	{
		sVolumeSFX = Mathf.Clamp01(setVolume);
	}

	public static float GetVolumeMusic()
	{
		return sVolumeMusic;
	}

	public static float GetVolumeSFX()
	{
		return sVolumeSFX;
	}

	// Plays nothing; there is no AudioSource to return.
	public static AudioSource PlaySFX(AudioClip clip, bool looping, float delay, float volume)
	{
		return null;
	}
}
