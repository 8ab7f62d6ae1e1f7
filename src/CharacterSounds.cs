/*
 * Plays one sound for a named animation on the character's own AudioSource. It picks at random
 * among the entries whose animationName matches, waits that entry's delay, then loads and plays
 * its clip. Repeat requests for the same animation are dropped for 60 frames. Each accepted
 * request stops the current sound and any delayed one still waiting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterSounds : MonoBehaviour
{
	/// <summary>
	/// Added once in OnEnable; PlaySoundForAnimation and playSoundInfo rely on OnEnable having run
	/// first.
	/// </summary>
	private AudioSource soundSource;

	public List<CharacterSoundInfo> soundInformation = new List<CharacterSoundInfo>();

	/// <summary>
	/// Frame number of the last accepted request per animation name; it is written even when no
	/// entry matches that name.
	/// </summary>
	public Dictionary<string, int> timeForPlayback = new Dictionary<string, int>();

	private void OnEnable ()
	{
		// One source for the object's life, however often it is enabled again.
		if (soundSource == null)
			soundSource = gameObject.AddComponent<AudioSource>();
	}

	private void PlaySound(string clipName)
	{
		SoundManager.SharedInstance.PlaySoundClip(clipName);
	}

	public void PlaySoundForAnimation (string animationName)
	{
		// Example: a request accepted at frame 100 makes every request for that name up to frame
		// 159 return here, and frame 160 plays again.
		if (timeForPlayback.ContainsKey(animationName)) {
			int time = timeForPlayback[animationName];
			if (Time.frameCount < time + 60) {
				return; 
			}
		}
		timeForPlayback[animationName] = Time.frameCount;

		List<CharacterSoundInfo> applicableInfos = new List<CharacterSoundInfo>();
		foreach(CharacterSoundInfo info in soundInformation)
		{
			if (info.animationName == animationName) {
				applicableInfos.Add(info);
			}
		}

		CharacterSoundInfo soundInfoForPlayback = null;
		if (applicableInfos.Count == 0) {
			return;
		} else if (applicableInfos.Count == 1) {
			soundInfoForPlayback = applicableInfos[0];
		} else {
			// The upper bound is exclusive, so each matching entry is equally likely.
			int index = Random.Range(0, applicableInfos.Count);
			soundInfoForPlayback = applicableInfos[index];
		}

		if (soundSource.isPlaying) {
			soundSource.Stop();
		}

		// Stopping and starting by the same name string cancels a delay still pending from an
		// earlier request, so only the newest choice is heard.
		StopCoroutine("playSoundInfo");
		StartCoroutine("playSoundInfo", soundInfoForPlayback);
	}

	private IEnumerator playSoundInfo (CharacterSoundInfo soundInfo)
	{
		yield return new WaitForSeconds(soundInfo.delay);
		soundSource.clip = Resources.Load("Sounds/character_sounds/" + soundInfo.soundName) as AudioClip;
		soundSource.Play();
	}
}
