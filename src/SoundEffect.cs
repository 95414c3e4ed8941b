/*
 * Plays SoundUtility.item_drop_3d once on start, then destroys its object and itself when playback
 * ends.
 */
using UnityEngine;

public class SoundEffect : MonoBehaviour {

	void Start () {
		Utility.addAudioSource(gameObject);
		gameObject.audio.clip = SoundUtility.item_drop_3d;
		gameObject.audio.PlayOneShot(gameObject.audio.clip);
	}
	void Update () {
		if (gameObject.audio.isPlaying == false) {
			Destroy(gameObject);
			Destroy(this);
		}
	}
}
