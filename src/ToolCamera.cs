using UnityEngine;

/// <summary>
/// The photo booth page's tool: touching the customer there clicks the camera once per touch and
/// the customer pulls a face for it.
/// </summary>
public class ToolCamera : ToolImplementation {

	private bool didPose;
	
	public ToolCamera () {}
	
	public override void Initialize () {
		didPose = false;
	}
	
	public override void SetActive (bool active) {
		if (!active) {
			didPose = false;
			PlayIdleAnimation();
		}
	}
	
	public override void Action (Vector3 mousePosition, Vector3 previousMousePosition, float dt) {
		if (didPose) return;
		didPose = true;
		
		myHairDye.toolSounds.PlayCamera();
		myHairDye.characterAnimation.PlayFaceAnimation();
	}
}
