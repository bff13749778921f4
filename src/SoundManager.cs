/*
 * Awake adds two AudioSources: one plays effects as one-shots and the other loops music. Effects
 * are chosen by index or by SOUND_TYPE and play only when the saved sound flag is on; a flag that
 * was never saved counts as off. Music follows the music flag in the same way. Delayed effects
 * wait in two parallel lists that hold the sound index and its due time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {

	public enum SOUND_TYPE {
		EXPLODE,
		INGAME,
		DYING
	}

	public static SoundManager instance;

	// Filled by the scene: sound effects by index (0..34 are used), music by index (0..1),
	// and one clip per SOUND_TYPE in enum order.
	public AudioClip[] soundClips;
	public AudioClip[] musicClips;
	public AudioClip[] typeClips;

	AudioSource soundSource;
	AudioSource musicSource;

	int lastMusic = -1;
	float musicVolume = 1f;

	List<int> pendingSounds = new List<int>();
	List<float> pendingTimes = new List<float>();

	void Awake() {
		instance = this;
		soundSource = gameObject.AddComponent<AudioSource>();
		musicSource = gameObject.AddComponent<AudioSource>();
	}

	public void PlaySound(int index, bool loop = false, float volume = 1f) {
		if (soundClips == null || index < 0 || index >= soundClips.Length) {
			return;
		}
		playClip(soundClips[index], volume);
	}

	public void PlaySound(SOUND_TYPE type, bool loop) {
		int index = (int)type;
		if (typeClips == null || index >= typeClips.Length) {
			return;
		}
		playClip(typeClips[index], 1f);
	}

	// Sound and music follow the flags saved by SettingManager.
	void playClip(AudioClip clip, float volume) {
		// PlayOneShot lets effects overlap on the single source.
		if (clip != null && SettingManager.instance.getSound(false)) {
			soundSource.PlayOneShot(clip, volume);
		}
	}

	public void PlaySoundPending(int index, float delay) {
		pendingSounds.Add(index);
		pendingTimes.Add(Time.time + delay);
		// Each Invoke plays whichever queued sound is due first. For example, add one sound for 2
		// s and then one for 1 s: the 1 s call plays the second sound and the 2 s call plays the
		// first.
		Invoke("playPendingSound", delay);
	}

	// Plays the pending sound that is due first.
	void playPendingSound() {
		if (pendingSounds.Count == 0) {
			return;
		}
		int first = 0;
		for (int i = 1; i < pendingTimes.Count; i++) {
			if (pendingTimes[i] < pendingTimes[first]) {
				first = i;
			}
		}
		int index = pendingSounds[first];
		pendingSounds.RemoveAt(first);
		pendingTimes.RemoveAt(first);
		PlaySound(index);
	}

	public void PlayMusic(int index, float volume) {
		// The index is remembered even when the flag blocks playing, so ResumeMusic can start it
		// later.
		lastMusic = index;
		musicVolume = volume;
		if (!SettingManager.instance.getMusic(false) || musicClips == null || index < 0 || index >= musicClips.Length) {
			return;
		}
		musicSource.clip = musicClips[index];
		musicSource.loop = true;
		musicSource.volume = volume;
		musicSource.Play();
	}

	public void StopMusic() {
		musicSource.Stop();
	}

	public void ResumeMusic() {
		if (!musicSource.isPlaying && lastMusic >= 0) {
			PlayMusic(lastMusic, musicVolume);
		}
	}

	public void StopSound() {
		soundSource.Stop();
	}

	public void ResumeSound() {
	}
}
