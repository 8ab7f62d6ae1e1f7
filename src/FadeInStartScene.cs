using UnityEngine;
using System.Collections;

/// <summary>
/// Start adds AmbientMusic and starts the fade. The fade draws a full-screen white quad every frame
/// until keepFlash is false and 0.5 s have passed. It then fades the quad out over 1 s and starts
/// the ambient music halfway through the fade.
/// </summary>
public class FadeInStartScene : MonoBehaviour {

	[System.NonSerialized]
	public bool keepFlash;
	private bool didInitializeSound;
	
	void Start()
	{
		keepFlash = true;
		StartCoroutine(fade());
		gameObject.AddComponent<AmbientMusic>();
	}
	
	public void StartFade()
	{
		keepFlash = true;
		StartCoroutine (fade ());
	}
	private IEnumerator fade()
	{
		float t = 0.0f;
		// Keeps flashing until keepFlash is false and at least 0.5 s have passed.
		while(keepFlash || t < 0.5f)
		{
			yield return new WaitForEndOfFrame ();
			t += Time.deltaTime;
			FullscreenQuad.DrawFullScreenQuad(Color.white,1);
		}
		
		t = 0.0f;
		while(t < 1.0f)
		{
			yield return new WaitForEndOfFrame ();
			t += Time.deltaTime;
			FullscreenQuad.DrawFullScreenQuad(Color.white,Mathf.Clamp01(1 - t));
			// didInitializeSound limits PlayAmbient to one call, even if StartFade runs the fade
			// again.
			if( t > 0.5f && !didInitializeSound )
			{
				didInitializeSound = true;
				initializeSound();
			}
		}
		
	}
	
	private void initializeSound()
	{
		AmbientMusic music = gameObject.GetComponent<AmbientMusic>();
		
		music.PlayAmbient();
	}
}
