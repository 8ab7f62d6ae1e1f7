/*
 * Toggles the attached AudioSource on each selection: it starts playback when silent and stops it
 * when playing.
 */
using UnityEngine;

public class Radio : ButtonListener {
	public string sceneToLoad;
		
	public override void ButtonHighlighted() {
	}

	public override void ButtonNormal() {
	}
	
	public override void DidSelectButton() {
		AudioSource audioSource = gameObject.GetComponent<AudioSource>();
		
		if (!audioSource.isPlaying) {
			audioSource.Play();
		}else {
			audioSource.Stop(); 
		}
	}
}
