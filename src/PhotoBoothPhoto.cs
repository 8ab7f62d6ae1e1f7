/*
 * Slides a freshly taken photo in and dismisses it on a press. AnimatePhoto plays "photo_slide",
 * disables the TouchHandler and sets a target y of -0.4. Once the slide is 97% through, a press
 * restores the scene's button and colliders and starts a lerp toward the target. On arrival the
 * photo is put back, plays idle, touch is re-enabled and this component is destroyed.
 */
using UnityEngine;
using System.Collections;

public class PhotoBoothPhoto : MonoBehaviour {
	public bool isBlockingTouch;
	public bool isAnimating;
	
	private bool didFinishAnimation;
	
	private Vector3 targetPosition;
	private Vector3 startPosition;
	private Vector3 startLocalposition;
	
	// Use this for initialization
	void Start () {
		// Saved so the photo can be returned to its original local position after it slides away.
		startPosition = gameObject.transform.localPosition;
	}
	
	public void AnimatePhoto()
	{
		gameObject.animation.Stop();
		gameObject.animation.Play("photo_slide");
		TouchHandler touchHandler = GameObject.Find("TouchHandler").GetComponent("TouchHandler")as TouchHandler;
		touchHandler.disableTouch = true;
		targetPosition = gameObject.transform.localPosition;
		// Only the local y changes; x and z keep their current values.
		targetPosition.y = -0.4f;
		StartCoroutine(StartWaitingForTouch());
	}
	
	IEnumerator StartWaitingForTouch()
	{
		yield return new WaitForSeconds(1.9f);
		isBlockingTouch = true;
		isAnimating = false;
	}

	// Update is called once per frame
	void Update () {
		// A normalizedTime of 0.97 counts as the end of "photo_slide". Once set, the flag stays
		// true, and until then Update does nothing else.
		if (!didFinishAnimation && gameObject.animation["photo_slide"].normalizedTime >= 0.97f) {
			didFinishAnimation = true;
		}
		if (!didFinishAnimation) return;
		
		if (isAnimating)
		{
			// With t = deltaTime*3 each frame covers a fixed share of the remaining gap, about 5%
			// at 60 fps, so the motion eases out and never lands exactly. That is why arrival uses
			// a 0.1 threshold.
			gameObject.transform.localPosition = Vector3.Lerp(gameObject.transform.localPosition, targetPosition, Time.deltaTime*3);
			if (Vector3.Distance(gameObject.transform.localPosition, targetPosition) < 0.1)
			{
				isAnimating = false;
				TouchHandler touchHandler = GameObject.Find("TouchHandler").GetComponent("TouchHandler")as TouchHandler;
				touchHandler.disableTouch = false;
				gameObject.transform.localPosition = startPosition;
				gameObject.animation.Play("photo_idle");
				isBlockingTouch = false;
				// Only this component is removed, and the photo object stays in the scene.
				Destroy(this);
				return;
			}
		}
		
		// GetMouseButton stays true while held, but isAnimating is set first, so this block runs
		// once per dismissal.
		if (!isAnimating && Input.GetMouseButton(0))
		{
			isAnimating = true;
			GameObject c = GameObject.Find("Camera");
			Flash f = c.GetComponent<Flash>();
			f.removeBlack();
			GameObject button = GameObject.Find("SelectCharacterButtonHolder");
			ShowHideRenderer s = button.GetComponent<ShowHideRenderer>();
			s.Show();
			GameObject wallpaper = GameObject.Find("Wallpaper");
			wallpaper.collider.enabled = true;
			GameObject photoRoll = GameObject.Find("PhotoRoll");
			if (photoRoll != null) {
				photoRoll.collider.enabled = true;
			}
			GameObject webcam = GameObject.Find("Webcam");
			if (webcam != null) {
				webcam.collider.enabled = true;
			}
		}
	}
}
