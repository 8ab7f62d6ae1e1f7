/*
 * Drives a character's procedural and clip-based animation. Awake loads the character's sound
 * prefab and attaches follow, rotation and repeating-animation components to named parts. It
 * counts the numbered idle clips, then waits in a coroutine until the entrance clip is nearly done
 * before enabling everything. From then on LateUpdate feeds the pointer position to the follow
 * components and returns to a random idle whenever a repeating animation finishes. The public Play
 * methods are called from outside to queue tool reaction clips, stop repeating animations and
 * invert the blow-dry group. PlayIdleAnimation undoes all of that.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterAnimation : MonoBehaviour {
	
	private Vector3 animationControlLeft;
	private Vector3 animationControlRight;
	
	private int numberOfIdleAnimations;
	private bool isPlayingReactionAnimation;
	/// <summary>
	/// Starts far enough in the past that the first random idle pick is accepted at once, since the
	/// 180-frame hold in PlayRandomIdleAnimation cannot apply yet.
	/// </summary>
	private int lastIdleTime = -200;
	private List<FollowAnimation> animations = new List<FollowAnimation>();
	private List<RotationAnimation> rotationAnimations = new List<RotationAnimation>();
	private List<RepeatingAnimation> repeatingAnimations = new List<RepeatingAnimation>();
	private CharacterSounds characterSounds;
	private bool canAnimate;
	/// <summary>
	/// Re-rolled on every finger down with a 70% chance of true; when false, the reaction methods
	/// skip the start clip and its sound and go straight to the looping clip.
	/// </summary>
	private bool canPlayAnimations;
	private int lastIdleIndex;
	
	// Use this for initialization
	void Awake () {
		// The sound prefab path is built from the current character name, so each character needs
		// a matching resource under Characters.
		string characterSoundsName = "Characters/" + SharedGameState.Instance.currentCharacterName + "_Sounds";
		GameObject soundsPrefab = (GameObject) Instantiate(Resources.Load(characterSoundsName));
		characterSounds = soundsPrefab.GetComponent<CharacterSounds>();
		
		// The two eyeball followers are in the always group, so they keep normal direction during
		// blow-drying; the remaining parts belong to the blow-dry group and get inverted.
		AddFollowAnimation("l_eyeball", 0.4f, 0.02f, 0.8f, AnimationGroup.kAnimationGroupAlways);
		AddFollowAnimation("r_eyeball", 0.4f, 0.02f, 0.8f, AnimationGroup.kAnimationGroupAlways);
		AddFollowAnimation("face", 0.2f, 0.02f, 0.95f, AnimationGroup.kAnimationGroupBlowDry);
		AddFollowAnimation("head", 0.2f, 0.03f, 0.95f, AnimationGroup.kAnimationGroupBlowDry);
		AddFollowAnimation("r_eyebrow", 0.2f, 0.01f, 0.95f, AnimationGroup.kAnimationGroupBlowDry);
		AddFollowAnimation("l_eyebrow", 0.2f, 0.01f, 0.95f, AnimationGroup.kAnimationGroupBlowDry);
		AddRotationAnimation("head", 0.1f, 0.03f, 0.95f, AnimationGroup.kAnimationGroupBlowDry);
		
		// Blink runs on layer 5 over the listed eye parts and does not cross-fade to idle;
		// reaction1 runs on layer 0 with no extra parts and does cross-fade back.
		AddRepeatingAnimation(this.gameObject, new List<string>(new string[] {"blink"}),
							  new List<string>(new string[] {"l_eyeball", "l_eyebrow", "l_over_eye", "l_under_eye", "r_eyeball", "r_eyebrow", "r_over_eye", "r_under_eye"}), 
							  5, 0.5f, false, 1.5f, 0.6f);
		AddRepeatingAnimation(this.gameObject, new List<string>(new string[] {"reaction1"}),
							  new List<string>(), 
							  0, 0.5f, true, 10, 0.8f);
		
		
		// Probes idle1, idle2 and so on until a clip is missing. For example, with idle1 to idle3
		// present the probe fails at idle4 and the count becomes 3.
		for(int i = 1; i<999; i++) {
			string animationName = "idle" + i;
			if(!animation[animationName]) {
				numberOfIdleAnimations = i-1;
				break;
			} 
		}
		
		characterSounds.PlaySoundForAnimation("enter");
		SoundManager.SharedInstance.PlaySoundClip("Sounds/customer_enters");
		
		StartCoroutine(enableAnimations());
	}
	
	void OnDestroy() {
		FingerGestures.OnFingerDown -= OnFingerDown;
	}
	
	/// <summary>
	/// Polls each frame until the entrance clip reaches 95% of its length. Only then does it queue
	/// idle1, unlock animation and subscribe to finger input, so touches during the entrance have
	/// no effect.
	/// </summary>
	IEnumerator enableAnimations() {
		while(animation["enter"].normalizedTime < 0.95f) {
			yield return new WaitForEndOfFrame();
		}
		PlayIdleAnimation(1, true);
		canAnimate = true;
		canPlayAnimations = true;
		FingerGestures.OnFingerDown += OnFingerDown;
	}

	void OnFingerDown(int fingerIndex, Vector2 position) {		
		canPlayAnimations = Random.value > 0.3f;
	}
	
	
	/// <summary>
	/// Creates the component on the target, copies the settings and initializes it. The sound
	/// component is assigned after Initialize. Only components reporting successful initialization
	/// are tracked and checked in LateUpdate.
	/// </summary>
	void AddRepeatingAnimation(GameObject target, List<string> animationNames, List<string> objectNames, int layer, float weight, bool crossFadeToIdle, float interval, float breakTime) {
		RepeatingAnimation r = target.AddComponent("RepeatingAnimation") as RepeatingAnimation;
		r.animationNames = animationNames;
		r.objectNames = objectNames;
		r.layer = layer;
		r.weight = weight;
		r.shouldCrossFadeToIdle  = crossFadeToIdle;
		r.normalizedBreakTime = breakTime;
		r.interval = interval;
		r.Initialize();
		
		r.characterSounds = characterSounds;
		
		if(!r.initializationOk) {
			return;
		}
		repeatingAnimations.Add(r);
	}
	
	/// <summary>
	/// Records the part's current local position as the rest point the follower returns to. Names
	/// are resolved with a scene-wide GameObject.Find, so the first object with that name anywhere
	/// is used.
	/// </summary>
	void AddFollowAnimation(string gameObjectName, float responsiveness, float offsetFactor, float returnFactor, AnimationGroup animationGroup) {
		GameObject go = GameObject.Find(gameObjectName);
		if(go == null) {
			Debug.Log("could not find: " + gameObjectName);
			return;
		}
		FollowAnimation anim = go.AddComponent<FollowAnimation>();
		anim.responsiveness = responsiveness;
		anim.offsetFactor = offsetFactor;
		anim.returnFactor = returnFactor;
		
		anim.basePosition = go.transform.localPosition;
		anim.animationGroup = animationGroup;
		animations.Add(anim);
	}
	
	void AddRotationAnimation(string gameObjectName, float responsiveness, float offsetFactor, float returnFactor, AnimationGroup animationGroup) {
		GameObject go = GameObject.Find(gameObjectName);
		if(go == null) {
			Debug.Log("could not find: " + gameObjectName);
			return;
		}
		RotationAnimation anim = go.AddComponent<RotationAnimation>();
		anim.responsiveness = responsiveness;
		anim.offsetFactor = offsetFactor;
		anim.returnFactor = returnFactor;
		
		// Stores only the z component of the world rotation quaternion as the base value for the
		// rotation follower.
		anim.baseRotation = go.transform.rotation.z;
		anim.animationGroup = animationGroup;
		rotationAnimations.Add(anim);
	}
	
	
	void LateUpdate () {
		if(!canAnimate) {
			return;
		}

		bool isDragging = false;
		Vector3 mousePosition = new Vector3();
		// Smoothed frame time is used so single-frame spikes affect follow speed less.
		float deltaTime = Time.smoothDeltaTime;
		
		if (Input.GetMouseButton(0)) {
				isDragging = true;
	    		mousePosition = GetMousePosition();
		}
		
		// Repeating animations are checked even on frames whose delta is out of range, so a
		// finished reaction still returns to idle.
		foreach(RepeatingAnimation r in repeatingAnimations) {
			bool didFinish = r.checkAnimationDidFinish(deltaTime);
			if(didFinish) {
				PlayIdleAnimation();
			}
		}
		
		// Follow updates are skipped on very long or near-zero frames, which keeps followers from
		// jumping after a stall.
		if(deltaTime > 0.1f) {
			return;
		}

		if(deltaTime < 0.001f) {
			return;
		}
		
		foreach(FollowAnimation anim in animations) {
			anim.follow(mousePosition, isDragging, deltaTime);
		}
		foreach(RotationAnimation anim in rotationAnimations) {
			anim.follow(mousePosition, isDragging, deltaTime);
		}
	}
	
	/// <summary>
	/// Stops repeating animations and inverts every blow-dry-group follower until PlayIdleAnimation
	/// resets them. The blowdry clip is optional and plays at double speed.
	/// </summary>
	public void PlayHairDryerAnimation() {
		if(!canAnimate) {return;}

		foreach(RepeatingAnimation r in repeatingAnimations) {
			r.stopAnimation();
		}
		foreach(FollowAnimation anim in animations) {
			if(anim.animationGroup == AnimationGroup.kAnimationGroupBlowDry) {
				anim.isInverted = true;
			}
		}
		foreach(RotationAnimation anim in rotationAnimations) {
			if(anim.animationGroup == AnimationGroup.kAnimationGroupBlowDry) {
				anim.isInverted = true;
			}
		}
		if(animation["blowdry"] == null) {
			return;
		}
		animation["blowdry"].speed = 2;
		animation.CrossFade("blowdry", 0.5f);
	}
	
	public void PlayRazorAnimation() {
		if(!canAnimate) {return;}

		// This guard makes repeated per-frame calls queue the start and loop clips only once per
		// reaction. PlayIdleAnimation clears the flag.
		if(!isPlayingReactionAnimation) {
			if(canPlayAnimations) {
				characterSounds.PlaySoundForAnimation("razor_start");
				animation.CrossFadeQueued("razor_start", 0.3f, QueueMode.CompleteOthers);
			}
			animation.CrossFadeQueued("razor", 0.2f);
			isPlayingReactionAnimation = true;
		}
		
		foreach(RepeatingAnimation r in repeatingAnimations) {
			r.stopAnimation();
		}

	}
	
	public void PlayFaceSprayAnimation() {
		if(!canAnimate) {return;}

		if(!isPlayingReactionAnimation) {
			if(canPlayAnimations) {
				// Unlike the other reactions, the loop clip is queued inside each branch, and
				// without the start clip it replaces other queued clips.
				animation.CrossFadeQueued("face_spray_start", 0.3f, QueueMode.CompleteOthers);
				animation.CrossFadeQueued("face_spray", 0.2f);
				characterSounds.PlaySoundForAnimation("face_spray_start");
			} else {
				animation.CrossFadeQueued("face_spray", 0.2f, QueueMode.CompleteOthers);
			}
			isPlayingReactionAnimation = true;
		}
		
		foreach(RepeatingAnimation r in repeatingAnimations) {
			r.stopAnimation();
		}
	}
	
	public void PlayShowerAnimation() {
		if(!canAnimate) {return;}

		if(!isPlayingReactionAnimation) {
			if(canPlayAnimations) {
				animation.CrossFadeQueued("shower_start", 0.3f, QueueMode.CompleteOthers);
				characterSounds.PlaySoundForAnimation("shower_start");
			}
			animation.CrossFadeQueued("shower", 0.2f);
			isPlayingReactionAnimation = true;
		}
		
		foreach(RepeatingAnimation r in repeatingAnimations) {
			r.stopAnimation();
		}
	}
	
	public void PlayFaceAnimation() {
		if(!canAnimate || !canPlayAnimations) {return;}
		// Freezes the face clip on a random frame by jumping to a random normalized time and
		// setting speed to zero.
		if(animation["photo_faces"] != null) {
			animation.Play("photo_faces");
			animation["photo_faces"].normalizedTime = Random.value;
			animation["photo_faces"].speed = 0;
		}
	}
	
	public void PlayStyleAnimation() {
		if(!canAnimate) {return;}

		if(!isPlayingReactionAnimation) {
			if(canPlayAnimations) {
				animation.CrossFadeQueued("style_start", 0.3f, QueueMode.CompleteOthers);
				characterSounds.PlaySoundForAnimation("style_start");
			}
			animation.CrossFadeQueued("style", 0.2f);
			isPlayingReactionAnimation = true;
		}
		
		foreach(RepeatingAnimation r in repeatingAnimations) {
			r.stopAnimation();
		}
	}
	
	/// <summary>
	/// Called when a repeating animation finishes. It clears the blow-dry inversion and the
	/// reaction flag so the next tool use can queue its reaction again.
	/// </summary>
	public void PlayIdleAnimation() {
		if(!canAnimate) {return;}

		foreach(RepeatingAnimation r in repeatingAnimations) {
			r.stopAnimation();
		}
		
		foreach(FollowAnimation anim in animations) {
			if(anim.animationGroup == AnimationGroup.kAnimationGroupBlowDry) {
				anim.isInverted = false;
			}
		}
		foreach(RotationAnimation anim in rotationAnimations) {
			if(anim.animationGroup == AnimationGroup.kAnimationGroupBlowDry) {
				anim.isInverted = false;
			}
		}
		
		PlayRandomIdleAnimation();
		isPlayingReactionAnimation = false;
	}
	
	void PlayIdleAnimation(int idleIndex, bool queueAnimation) {
		string idleAnimationName = "idle" + idleIndex;
		// The queueAnimation argument is not read; every idle is queued after the current clips
		// complete, with a 0.8 second fade.
		animation.CrossFadeQueued(idleAnimationName, 0.8f, QueueMode.CompleteOthers);
	}
	
	void PlayRandomIdleAnimation() {
		int idleIndex = Random.Range(1, numberOfIdleAnimations+1);
		// A new index is accepted only if 180 frames have passed since the last accepted change.
		// For example, after a change at frame 1000, a different pick at frame 1100 is replaced by
		// the previous index, while one at frame 1200 is kept and resets the timer.
		if(idleIndex != lastIdleIndex && Time.frameCount < lastIdleTime + 180) {
			idleIndex = lastIdleIndex;
		} else {
			lastIdleTime = Time.frameCount;
		}
		lastIdleIndex = idleIndex;
		PlayIdleAnimation(idleIndex, false);
	}
	
	Vector3 GetMousePosition() {
		// The camera's own z coordinate is passed as the depth value for the conversion.
		Vector3 mousePosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z));
		return mousePosition;
	}
}
