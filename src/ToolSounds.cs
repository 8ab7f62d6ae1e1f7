/*
 * Plays the salon tool sounds. Each looping tool source starts only when it is not already
 * playing, and some fade in through FadeOutSound. One-shot clips use a pool of five sources made
 * in Start. PlayUniqueSound keeps one lazily made source per clip name. StopAllSounds stops or
 * fades out the tool sources.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ToolSounds : MonoBehaviour {
	
	public AudioSource razor;
	public AudioSource blowDry;
	public AudioSource shower;
	public AudioSource grow;
	public AudioSource spray;
	public AudioSource curl;
	public AudioSource straighten;
	public AudioSource frizz;
	public AudioSource shampoo;
	
	public AudioSource showerHitsHead;
	public AudioSource shaveMachineHitsHair;
	
	/// <summary>
	/// Pool for PlaySound, which takes the first idle source.
	/// </summary>
	ArrayList reusableAudioSources = new ArrayList();
	/// <summary>
	/// Keyed by clip name and filled on first use by PlayUniqueSound.
	/// </summary>
	Dictionary<string, AudioSource> permanentAudioSources = new Dictionary<string, AudioSource>();
	
	// Use this for initialization
	void Start () {
		for (int i = 0; i < 5; i++)
		{
			AudioSource source = gameObject.AddComponent("AudioSource") as AudioSource;
			reusableAudioSources.Add(source);
		}
		
		// Replaces any assigned shaveMachineHitsHair with a new looping source for
		// Sounds/shave_action2, left silent until played.
		shaveMachineHitsHair = gameObject.AddComponent<AudioSource>();
		shaveMachineHitsHair.clip = Resources.Load("Sounds/shave_action2") as AudioClip;
		shaveMachineHitsHair.loop = true;
		shaveMachineHitsHair.Stop();
	}
	
	public void PlayRazor()
	{
		// The isPlaying guard lets callers call this every frame without restarting the clip.
		if (!razor.isPlaying)
			razor.Play();
	}
	
	public void PlayBlowDry()
	{
		if (!blowDry.isPlaying)
			blowDry.Play();
	}
	
	public void PlayCurl()
	{
		// Faded in instead of started at full volume.
		if (!curl.isPlaying)
			FadeOutSound.FadeInAudioSource(curl);
	}
	
	public void PlayFrizz()
	{
		if (!frizz.isPlaying)
			FadeOutSound.FadeInAudioSource(frizz);
	}
	
	public void PlayStraighten()
	{
		if (!straighten.isPlaying)
			FadeOutSound.FadeInAudioSource(straighten);
	}
	
	public void PlayShower()
	{
		if (!shower.isPlaying)
			shower.Play();
	}
	
	public void PlayGrow()
	{
		if (!grow.isPlaying)
			grow.Play();
	}
	
	public void PlayShampoo()
	{
		if (!shampoo.isPlaying)
			shampoo.Play();
	}
	
	public void PlaySpray()
	{
		if (!spray.isPlaying)
			spray.Play();
	}
	
	public void PlayCamera()
	{
		PlaySound("camera_action");
	}
	
	public void PlayWaterHitsHeadSound()
	{
		if (!showerHitsHead.isPlaying)
			showerHitsHead.Play();
	}
	
	public void StopWaterHitsHeadSound()
	{
		if (showerHitsHead.isPlaying)
			showerHitsHead.Stop();
	}
	
	public void DidSelectTool()
	{
		// Plays the selection clip for the tool now set in SharedGameState. A tool not listed
		// plays nothing.
		switch (SharedGameState.Instance.activeTool) {
			case ActiveTool.kBlowDry :
				PlaySound("hairdry_select");
				break;
			case ActiveTool.kColor :
				PlaySound("spray_select");
				break;
			case ActiveTool.kComb :
				PlaySound("comb_select");
				break;
			case ActiveTool.kCut :
				PlaySound("scissors_select");
				break;
			case ActiveTool.kGrow :
				PlaySound("grow_select");
				break;
			case ActiveTool.kShave :
				PlaySound("shave_select");
				break;
			case ActiveTool.kRazor :
				PlaySound("razor_select");
				break;
			case ActiveTool.kShower :
				PlaySound("shower_select");
				break;
			case ActiveTool.kStraighten :
				PlaySound("straightener_select");
				break;
			case ActiveTool.kCurl :
				PlaySound("curl_select");
				break;
			case ActiveTool.kFrizz :
				PlaySound("frizz_select");
				break;
			case ActiveTool.kTowel :
				PlaySound("towel_select");
				break;
			case ActiveTool.kShampoo :
				PlaySound("shampoo_select");
				break;
			default:
				break;
		}

	}
	
	public void PlayUniqueSound(string clipName)
	{
		AudioSource audio = null;
		// The first request creates and caches a source loaded with Sounds/<clipName>. Later
		// requests reuse it, so one clip never overlaps itself.
		if (!permanentAudioSources.TryGetValue(clipName, out audio))
		{
			audio = gameObject.AddComponent("AudioSource") as AudioSource;
			audio.clip = Resources.Load("Sounds/" + clipName) as AudioClip;
			permanentAudioSources.Add(clipName, audio);
		}
		
		if (!audio.isPlaying)
			audio.Play();
	}
	
	void PlaySound(string clipName)
	{
		AudioSource audio = null;
		
		foreach (AudioSource source in reusableAudioSources)
		{
			if (!source.isPlaying) {
				audio = source;
				break;
			}
		}
		// With all five sources busy, the sound is dropped; a sixth overlapping click plays
		// nothing.
		if (audio == null) return;
		
		// The clip is loaded from Resources again on every call.
		audio.clip = Resources.Load("Sounds/" + clipName) as AudioClip;
		
		audio.Play();
	}
	
	public void StopAllSounds()
	{
		// Razor, shower and grow stop at once, while the others fade out. shaveMachineHitsHair is
		// not touched here.
		razor.Stop();
		shower.Stop();
		grow.Stop();
		FadeOutSound.FadeOutAudioSource(blowDry);
		FadeOutSound.FadeOutAudioSource(spray);
		FadeOutSound.FadeOutAudioSource(curl);
		FadeOutSound.FadeOutAudioSource(frizz);
		FadeOutSound.FadeOutAudioSource(straighten);
		FadeOutSound.FadeOutAudioSource(shampoo);
        showerHitsHead.Stop();
	}
}
