/*
 * Plays the bounce, game-over and ball-pop clips at the world origin unless muted is set. The
 * static instance is whichever SoundController ran Awake last, and GetInstance returns it.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {

	private static SoundController instance;

	public bool muted;

	public AudioClip bounce;
	public AudioClip gameOver;
	public AudioClip ballPop;

	void Awake () {

		instance = this; // INSTANCE A SINGLETON


	}

	public void PlayBounce () {
		Play (bounce);
	}

	public void PlayGameOver () {
		Play (gameOver);
	}

	public void PlayBallPop () {
		Play (ballPop);
	}

	private void Play (AudioClip audioClip, float volume) {
		if (!muted) {
			AudioSource.PlayClipAtPoint (audioClip, Vector3.zero, volume);
		}
	}

	private void Play (AudioClip audioClip) {
		if (!muted) {
			AudioSource.PlayClipAtPoint (audioClip, Vector3.zero);
		}
	}

	public static SoundController GetInstance() {
		return instance;
	}
}
