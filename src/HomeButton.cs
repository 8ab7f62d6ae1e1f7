using UnityEngine;
using System.Collections;
using System;

public class HomeButton : MonoBehaviour {
    public GUITexture homeButtonHigh;
    public GUITexture homeButtonLow;

	[NonSerialized]
	public GUITexture homeButton;
	private Rect normalRect;
	private bool selected;
	
	void Start () {
		bool isIPad = false;
#if UNITY_IPAD
		isIPad = true;
#endif
		if (Screen.width < 769 || (isIPad && Screen.width < 801))
		{
			homeButton = homeButtonLow;
			Destroy(homeButtonHigh);			
		}
		else
		{
			homeButton = homeButtonHigh;
			Destroy(homeButtonLow);
		}

		if (Screen.width < 321)
		{
			Rect r = homeButton.pixelInset;
			r.x *= 0.5f;
			r.y *= 0.5f;
			r.width *= 0.5f;
			r.height *= 0.5f;
			homeButton.pixelInset = r;
		}
		
		normalRect = homeButton.pixelInset;
	}
	
	void OnEnable()
	{
		StartCoroutine("enableTouch");
	}	
	
	IEnumerator enableTouch()
	{
		yield return new WaitForSeconds(0.5f);
		FingerGestures.OnFingerDown += HandleFingerGesturesOnFingerDown;
		FingerGestures.OnFingerUp += HandleFingerGesturesOnFingerUp;
	}
	
	void OnDisable()
	{
		StopCoroutine("enableTouch");
		FingerGestures.OnFingerDown -= HandleFingerGesturesOnFingerDown;
		FingerGestures.OnFingerUp -= HandleFingerGesturesOnFingerUp;
	}
	
	void HandleFingerGesturesOnFingerUp (int fingerIndex, Vector2 fingerPos, float timeHeldDown)
	{
		if (!selected) return;
		if (homeButton.GetScreenRect().Contains(fingerPos))
		{
			SoundManager.SharedInstance.PlaySoundClip("Sounds/ui_button_pressed");
			AutoFade.LoadLevel("StartScreen");
		}
		scaleDown();
	}
	
	void HandleFingerGesturesOnFingerDown (int fingerIndex, Vector2 fingerPos)
	{
		if (homeButton.GetScreenRect().Contains(fingerPos))
		{
			selected = true;
			scaleUp();
		} else 
		{
			selected = false;
		}
	}
	
	void scaleUp()
	{
		Rect r = normalRect;
		r.width *= 1.1f;
		r.height *= 1.1f;
		r.x += (normalRect.width-r.width)*0.5f;
		r.y += (normalRect.height-r.height)*0.5f;
		homeButton.pixelInset = r;
	}
	
	void scaleDown()
	{
		homeButton.pixelInset = normalRect;
	}
}
