/*
 * Plays a list of animations in turn, separated by waits of interval seconds, on a chosen layer
 * and weight, limited to named objects. Initialize sets up the animation states once.
 * checkAnimationDidFinish is then called with the frame time and steps a play/wait cycle, starting
 * each animation's sound through CharacterSounds. The wait pauses while the primary mouse button
 * is held.
 */
using UnityEngine;
using System.Collections.Generic;

public class RepeatingAnimation : MonoBehaviour {

	public List<string> animationNames;
	public List<string> objectNames;
	
	public bool isPlaying;
	
	public int layer;
	public float weight;
	
	private float timePassed;
	private float timeForNextAnimation;
	
	private int currentIndex = 0;
	public bool shouldCrossFadeToIdle;
	public float normalizedBreakTime;

	public float interval;
	
	public bool initializationOk = false;

	public CharacterSounds characterSounds;

	public void Initialize(){
		foreach(string animName in animationNames){
			// An early return leaves initializationOk false, while animations handled before it
			// keep the changes already made.
			if (gameObject.animation[animName] == null){
				return;
			}
			foreach(string objectName in objectNames){
				GameObject transformObject = GameObject.Find(objectName);
				if (transformObject == null){
					return;
				}
				gameObject.animation[animName].AddMixingTransform(transformObject.transform);
			}
			
			gameObject.animation[animName].layer = layer;
			gameObject.animation[animName].weight = weight;
		}
		initializationOk = true;
		timeForNextAnimation = interval;
	}

	public bool checkAnimationDidFinish (float dt)
	{	
		if (isPlaying){
			// An animation counts as finished once its normalized time passes normalizedBreakTime;
			// with 0.9 it ends at 90% of its length. The index then wraps to the first name.
			if (gameObject.animation[animationNames[currentIndex]].normalizedTime > normalizedBreakTime){
				isPlaying = false;
				timeForNextAnimation = interval;
				timePassed = 0;
				currentIndex++;
				if (currentIndex >= animationNames.Count){
					currentIndex = 0;
				}
				if (shouldCrossFadeToIdle){
					// True only on the call where an animation ends and shouldCrossFadeToIdle is
					// set.
					return true;
				}
			}
			
			return false;
		}

		// A held button pauses the wait without resetting timePassed.
		if (Input.GetMouseButton(0)) {
			return false;
		}

		timePassed+=dt;
		
		// Example: with interval 3 at 60 fps, about 180 calls pass before the next animation.
		if (timePassed < timeForNextAnimation){
			return false;
		}
		
		gameObject.animation.CrossFade(animationNames[currentIndex]);		
		characterSounds.PlaySoundForAnimation(animationNames[currentIndex]);
		isPlaying = true;
		return false;
	}

	public void stopAnimation()
	{
		// The index is kept, so the next cycle plays the following animation.
		timePassed = 0f;
		isPlaying = false;
	}
}
