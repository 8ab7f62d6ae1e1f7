/*
 * Fades an AudioSource out or in by attaching a temporary instance of this component to the
 * source's object. That instance changes the volume in ten equal steps and then destroys itself. A
 * fade-out ends by stopping the source and resetting volume to 1. A fade-in first removes any
 * instance already on the object, then starts playback from silence.
 */
using UnityEngine;
using System.Collections;

public class FadeOutSound : MonoBehaviour {

	public AudioSource audioSource;

	public static void FadeOutAudioSource(AudioSource source)
	{
		// A source that is not playing gets no component attached.
		if (!source.isPlaying) return;
		FadeOutSound fs = source.gameObject.AddComponent<FadeOutSound>();
		fs.audioSource = source;
		fs.Fade(0.1f);
	}

	public static void FadeInAudioSource(AudioSource source)
	{
		FadeOutSound fs = source.gameObject.GetComponent<FadeOutSound>();
		if (fs != null) {
			fs.Cancel();
			Destroy(fs);
		}

		source.volume = 0f;
		source.Play();
		fs = source.gameObject.AddComponent<FadeOutSound>();
		fs.audioSource = source;
		fs.FadeIn(0.1f);
	}

	public void Fade(float time)
	{
		StartCoroutine(tickFade(time));
	}

	public void FadeIn(float time)
	{
		StartCoroutine(tickFadeIn(time));
	}

	public void Cancel()
	{
		StopCoroutine("tickFade");
		StopCoroutine("tickFadeIn");
	}
	
	private IEnumerator tickFade (float totalTime) {
		for (int i=0; i<10; i++) {
			// Example: a total of 0.1 s gives ten waits of 0.01 s, each followed by a 0.1 volume
			// change.
			yield return new WaitForSeconds( totalTime / 10f );
			audioSource.volume -= 0.1f;
		} 
		// The volume is set to exactly zero, whatever it started at, and is restored to 1 after
		// stopping so the next Play is audible.
		audioSource.volume = 0f;
		audioSource.Stop();
		audioSource.volume = 1f;
		GameObject.Destroy(this);
	}

	private IEnumerator tickFadeIn (float totalTime)
	{
		for (int i=0; i<10; i++) {
			yield return new WaitForSeconds( totalTime / 10f );
			audioSource.volume += 0.1f;
		} 
		audioSource.volume = 1f;
		GameObject.Destroy(this);
	}
}
