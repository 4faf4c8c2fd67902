/*
 * Plays named sound effects through a fixed pool of AudioSources and controls master mute and
 * music fading through an AudioMixer. Clips are indexed by their asset name in Awake, and the
 * persisted muted flag is applied in Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class AudioController : MonoBehaviour {

	public static AudioController instance;
	public AudioMixer mixer;
	public AudioMixerSnapshot snapshotDefault;
	public AudioMixerSnapshot snapshotMusicFaded;
	public AudioClip[] audioClips;
	public AudioSource[] sourcePool;
	private Dictionary<string, AudioClip> clipDict;

	void Awake() {
		instance = this;
		CreateAudioDictionary();
	}

	void Start() {
		CheckAudioSettings();
	}

	private void CreateAudioDictionary() {
		clipDict = new Dictionary<string, AudioClip>();
		for (int i = 0; i < audioClips.Length; i++) {
			// Dictionary.Add throws if two clips share a name, so names in audioClips must be
			// unique.
			clipDict.Add(audioClips[i].name, audioClips[i]);
		}
	}

	private void CheckAudioSettings() {
		if (ObscuredPrefs.GetBool("muted")) {
			Mute();
		}
		else {
			Unmute();
		}
	}

	public void Mute() {
		// Sets the exposed mixer parameter Volume in decibels: -100 is effectively silent and 0 is
		// unattenuated.
		mixer.SetFloat("Volume", -100);
		ObscuredPrefs.SetBool("muted", true);
	}

	public void Unmute() {
		mixer.SetFloat("Volume", 0);
		ObscuredPrefs.SetBool("muted", false);
	}

	public void FadeInMusic() {
		snapshotDefault.TransitionTo(0.5f);
	}

	public void FadeOutMusic() {
		snapshotMusicFaded.TransitionTo(3.0f);
	}

	public void PlayButtonClick() {
		Play("button_click", 1.0f, 1.0f);
	}

	public void Play(string name, float volume = 1, float pitch = 1) {

		if (clipDict.ContainsKey(name)) {
			AudioSource source = GetFreeAudioSource();
			source.clip = clipDict[name];
			source.volume = volume;
			source.pitch = pitch;
			source.Play();
		}
		else {
			Debug.Log("Clip with such name does not exist: " + name);
		}
	}

	private AudioSource GetFreeAudioSource() {
		for (int i = 0; i < sourcePool.Length; i++) {
			if (!sourcePool[i].isPlaying) {
				return sourcePool[i];
			}
		}
		// With every source busy, source 0 is reused, cutting off whatever it was playing.
		Debug.Log("ALL AUDIO SOURCES ARE BUSY!");
		return sourcePool[0];
	}

	public void StopAllSources() {
		for (int i = 0; i < sourcePool.Length; i++) {
			sourcePool[i].Stop();
		}
	}

}
