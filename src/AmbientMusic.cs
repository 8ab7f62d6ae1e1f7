using UnityEngine;
using System.Collections;

/// <summary>
/// Start loads the jingle and starts the logo animation at speed 0, which holds it on its first
/// frame. PlayAmbient plays the jingle and resumes the logo. A coroutine waits each frame until the
/// jingle stops, then adds a looping drum-loop source.
/// </summary>
public class AmbientMusic : MonoBehaviour {
	AudioSource jingle;
	AudioSource drumloop;
	GameObject logo;

	void Start () {
		jingle = gameObject.AddComponent<AudioSource>();
		jingle.clip = Resources.Load("Sounds/hs2_jingle") as AudioClip;
		
		logo = GameObject.Find("HS2_logo");
		logo.animation["logo_enter"].speed = 0;
		logo.animation.Play("logo_enter");
	}
	
	public void PlayAmbient() {
		jingle.Play();
		logo.animation["logo_enter"].speed = 1;
		StartCoroutine(initDrumLoop());
	}
	
	IEnumerator initDrumLoop() {
		while( jingle.isPlaying ) {
			yield return new WaitForEndOfFrame ();
		}
		drumloop = gameObject.AddComponent<AudioSource>();
		drumloop.clip = Resources.Load("Sounds/hs2_drumloop") as AudioClip;
		drumloop.loop = true;
		drumloop.Play();
	}
}
