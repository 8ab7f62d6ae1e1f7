/*
 * Takes a photo when the camera button is selected. Action first turns away repeated or early
 * presses, then hides the character button, adds a flash, turns off the wallpaper, photo roll and
 * webcam colliders and touch input, and starts TakeSnapshot. TakeSnapshot waits 0.05 seconds,
 * renders the CameraPhoto camera once and saves the result, then animatePhoto removes the flash
 * and adds a PhotoBoothPhoto 1.5 seconds later. The CameraPhoto camera stays disabled between
 * shots so it renders only on demand.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CameraButton : ButtonListener
{
	private Vector3 positionWhenPressed;

	/// <summary>
	/// Starts far negative so the 60-frame cooldown in Action never blocks the first press, since
	/// frameCount &lt; -940 is false.
	/// </summary>
	private int lastFrame = -1000;

	public override void ButtonHighlighted() {
		positionWhenPressed = Camera.main.transform.position;
	}

	public override void ButtonNormal() {
	}

	public override void DidSelectButton() { 
		// A select is ignored if the camera has moved more than 0.05 units since the button was
		// highlighted; for example, a 0.2-unit drift during the press cancels the shot.
		float distance = Vector3.Distance(Camera.main.transform.position, positionWhenPressed);
		if (distance > 0.05f)
			return;

		Action();
	}

	void Start() {
		GameObject cameraHolder = GameObject.Find("CameraPhoto");
		// Kept off so it renders only through the explicit Render call in TakeSnapshot.
		cameraHolder.camera.enabled = false;
	}

	void Action() {
		// Cooldown: a shot on frame 100 blocks further shots until frame 160.
		if (Time.frameCount < lastFrame + 60)
			return;
		lastFrame = Time.frameCount;

		// Do nothing if we already have a photo flashing, happens if the user presses the camera button
		// when a photo has been taken, but the action hasnt completed yet. Just in mere milliseconds

		Flash flash = gameObject.GetComponent<Flash>();
		if(flash != null)
			return;

		GameObject photoHolder = GameObject.Find("photobooth_photo");
		PhotoBoothPhoto photo = photoHolder.GetComponent<PhotoBoothPhoto>();
		// PhotoBoothPhoto is added only at the end of animatePhoto, so while one is attached an
		// earlier shot has already reached that stage.
		if(photo != null)
			return;

		GameObject button = GameObject.Find("SelectCharacterButtonHolder");
        ShowHideRenderer showHideRenderer = button.GetComponent<ShowHideRenderer>();
        showHideRenderer.Hide();
	
		// Add flash
		flash = gameObject.AddComponent<Flash>();
		flash.flash();
		SoundManager.SharedInstance.PlaySoundClip("Sounds/camera_action");
		
		// disable wallpaper
		GameObject wallpaper = GameObject.Find("Wallpaper");
		wallpaper.collider.enabled = false;
		
		// disable photoroll
		GameObject photoRoll = GameObject.Find("PhotoRoll");
		if (photoRoll != null)
			photoRoll.collider.enabled = false;

		GameObject webcam = GameObject.Find ("Webcam");
		if (webcam != null) {
			webcam.collider.enabled = false;
		}

		StartCoroutine(TakeSnapshot());
		
		GameObject setupScene = GameObject.Find("SetupScene");
		CharacterHolder holder = setupScene.GetComponent<CharacterHolder>();
		holder.characterAnimation.PlayFaceAnimation();
		
		TouchHandler touchHandler = GameObject.Find("TouchHandler").GetComponent<TouchHandler>();
		touchHandler.disableTouch = true;
		
		GameObject obj = GameObject.Find("ToolsTable");
		
		if(obj != null) {
			ToolsTable table = obj.GetComponent<ToolsTable>();
			table.ForceToCameraPage();
		}
	}

	IEnumerator TakeSnapshot() {
		yield return new WaitForSeconds(0.05f);
		
		string characterName = SharedGameState.Instance.currentCharacterName; 
		string backgroundName = SharedGameState.Instance.currentBackgroundName;
		TelvelixGrowTool.Facade.TrackEvent("Character Screenshot Taken", new Dictionary<string, object>() {{"name", characterName}, {"background", backgroundName}}, true);
		
		GameObject cameraHolder = GameObject.Find("CameraPhoto");	
		// Enable, render once, disable: the frame goes into the camera's target texture, which is
		// what gets saved below.
		cameraHolder.camera.enabled = true;
		cameraHolder.camera.Render();
		cameraHolder.camera.enabled = false;

		// Save the snapshot
		int saveSnapshots = PlayerPrefs.GetInt("save_snapshots_enabled", 1);
		if(saveSnapshots > 0)
			Screenshot.SaveScreenshot(cameraHolder.camera.targetTexture);
		Resources.UnloadUnusedAssets();

		GameObject setupScene = GameObject.Find("SetupScene");
		CharacterHolder holder = setupScene.GetComponent<CharacterHolder>();
		holder.characterAnimation.PlayIdleAnimation();
		
		StartCoroutine(animatePhoto());	
    }
	
	IEnumerator animatePhoto() {
		Flash flash = gameObject.GetComponent<Flash>();
		flash.removeFlash();
		
		yield return new WaitForSeconds(1.5f);
			
		GameObject photoHolder = GameObject.Find("photobooth_photo");
		PhotoBoothPhoto photo = photoHolder.AddComponent<PhotoBoothPhoto>();
		
		photo.AnimatePhoto();
	}
}
