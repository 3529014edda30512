using UnityEngine;

/// <summary>
/// On the scene's "SoundManager" object; plays the clip set for each sound state on its source.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundManager : SingeltonBase<SoundManager> {

	public AudioClip fireworks;
	/// <summary>One clip per GameManager.SoundState, in its order.</summary>
	public AudioClip[] stateClips;

	public void Fireworks() {
		GetComponent<AudioSource>().PlayOneShot(fireworks);
	}

	public void ChangeState(GameManager.SoundState state) {
		AudioSource source = GetComponent<AudioSource>();
		if (state == GameManager.SoundState.MUTESOUND) {
			source.mute = true;
		} else if (state == GameManager.SoundState.UNMUTESOUND) {
			source.mute = false;
		} else if (UserPrefs.isSound && stateClips != null && (int)state < stateClips.Length) {
			source.PlayOneShot(stateClips[(int)state]);
		}
	}
}
