/*
 * Lazily created shared sound player that owns a pool of five AudioSources on one GameObject. It
 * plays clips loaded from Resources on the first idle source and drops a request when all five are
 * busy. The unique variants also skip playback when a matching clip is already playing. Each play
 * call first reads the holder property, which rebuilds the object and pool if Unity has destroyed
 * them.
 */
using UnityEngine;
using System.Collections;

public class SoundManager
{
	private static SoundManager sharedInstance;
	public SoundManager()
	{
		// Only the first instance constructed becomes the shared one.
		if ( sharedInstance != null ) return;
		
		// instance management
		sharedInstance = this;
	}
	
	private GameObject _soundManagerHolder = null;

	private ArrayList reusableAudioSources = new ArrayList();

	public static SoundManager SharedInstance
	{
		get
		{
			if ( sharedInstance == null )
			{
				sharedInstance = new SoundManager();
				sharedInstance.InitSoundManager();
			}
			return sharedInstance;
		}
	}
	
	private GameObject soundManagerHolder
	{
		get
		{
			// Also true once the object has been destroyed, e.g. by a scene change, which triggers
			// a rebuild.
			if ( _soundManagerHolder == null )
			{
				_soundManagerHolder = new GameObject();
				_soundManagerHolder.name = "SoundManager";

				// The pool is emptied so sources from a destroyed holder are not kept.
				reusableAudioSources.RemoveRange(0, reusableAudioSources.Count);
				for (int i=0;i < 5;i++){
					// The property is read again here; the backing field is already set, so it
					// returns the new object.
					AudioSource source = soundManagerHolder.AddComponent<AudioSource>();
					reusableAudioSources.Add(source);
				}

			}
			return _soundManagerHolder;
		}
	}

	private void InitSoundManager()
	{

	}

	public void PlaySoundClip(string clipName)
	{
		soundManagerHolder.SetActive(true);
		AudioSource sourceToUse = null;
		foreach(AudioSource source in reusableAudioSources){
			if (!source.isPlaying) { 
				sourceToUse = source;
				break;
			}
		}

		if (sourceToUse == null){
			// fail silently
			return;
		}

		sourceToUse.clip = Resources.Load(clipName) as AudioClip;
		sourceToUse.Play();
	}

	public void PlayUniqueSoundClip(string clipNameWithPath)
	{
		soundManagerHolder.SetActive(true);
		string[] splitted = clipNameWithPath.Split('/');
		// Compares only the last path segment with the clip name: "Sounds/ui/click" gives "click".
		string clipName = splitted[splitted.Length-1];

		foreach(AudioSource source in reusableAudioSources){
			if (source.isPlaying && clipName == source.clip.name){
				Debug.Log("already playing " + source.clip.name);
				return;
			}
		}
		PlaySoundClip(clipNameWithPath);
	}
	
	public void PlayUniqueSoundClipInGroup(ArrayList soundNames, string pathPrefix)
	{
		soundManagerHolder.SetActive(true);
		foreach(AudioSource source in reusableAudioSources){
			if (!source.isPlaying) continue;
			
			foreach(string curr in soundNames){
				// A match on any playing source blocks the whole group.
				if (curr == source.clip.name){
					return;
				}
			}
		}

		// The upper bound is exclusive, so each name is equally likely.
		int index = UnityEngine.Random.Range(0, soundNames.Count);
		string currentName = (string)soundNames[index];
		PlaySoundClip(pathPrefix + currentName);
	}
}
