/*
 * Rotates an object about its local z axis in response to a followed point while the finger is
 * down, and lets the rotation die away after release. The smoothed angle, in degrees, is applied
 * on top of the current rotation on every call.
 */
using UnityEngine;

public class RotationAnimation : MonoBehaviour {

	private float animationOffset;
	public float responsiveness;
	public float offsetFactor;
	public float returnFactor;
	public float baseRotation;
	
	public AnimationGroup animationGroup;

	public bool isInverted;

	private float timeSinceStarted = 0;
	private float startDelay = 1f;

	public void follow(Vector3 positionToFollow, bool fingerDown, float deltaTime)
	{
		if (fingerDown) {
			timeSinceStarted += deltaTime;
			float tempOffset = 5f;
			if (timeSinceStarted < startDelay){
				// The fixed gain of 5 ramps quadratically over 1 s: at 0.5 s it is 5 × 0.25 =
				// 1.25.
				tempOffset *= (timeSinceStarted/startDelay)*(timeSinceStarted/startDelay);
			}
			if (isInverted){
				tempOffset *= -1;
			}
			Vector3 positionToFollowInLocal = gameObject.transform.InverseTransformPoint(positionToFollow);
			// The product of local x and y sets the sign by quadrant and is zero on either axis.
			float yRotOffset = positionToFollowInLocal.x * positionToFollowInLocal.y * tempOffset ;
			// Scaled to 60 fps: at deltaTime 1/60 the blend equals responsiveness.
			float blendFactor = (responsiveness/(1f / 60f)) * deltaTime;
			animationOffset = animationOffset * (1.0f-blendFactor) + yRotOffset* blendFactor;
			gameObject.transform.rotation = gameObject.transform.rotation * Quaternion.AngleAxis(animationOffset, new Vector3(0.0f,0.0f,1.0f));
		}
		else {
			// returnFactor is used as given; values between 0 and 1 shrink the angle on each call.
			animationOffset = animationOffset*returnFactor;
			gameObject.transform.rotation = gameObject.transform.rotation * Quaternion.AngleAxis(animationOffset, new Vector3(0.0f,0.0f,1.0f));
			timeSinceStarted = 0f;
		}
	}
}
