/*
 * Moves an object after a followed point while the finger is down and lets that motion die away
 * after release. It is called once per frame with the frame time. The smoothed offset is added to
 * the current position on every call, not to a fixed base.
 */
using UnityEngine;

public class FollowAnimation : MonoBehaviour {

	public float responsiveness;
	public float offsetFactor;
	public float returnFactor;
	
	public Vector3 basePosition;
	public AnimationGroup animationGroup;

	private Vector3 currentOffset = Vector3.zero;

	public bool isInverted;

	private float timeSinceStarted = 0;
	private float startDelay = 0.5f;

	public void follow(Vector3 positionToFollow, bool fingerDown, float deltaTime)
	{
		if (fingerDown) {
			timeSinceStarted += deltaTime;
			float tempOffset = offsetFactor;
			if (timeSinceStarted < startDelay){
				// Quadratic ramp: at 0.25 s the gain is 0.5 × 0.5 = 0.25 of offsetFactor; it is
				// full from 0.5 s on.
				tempOffset = offsetFactor * (timeSinceStarted/startDelay)*(timeSinceStarted/startDelay);
			}
			if (isInverted){
				tempOffset *= -1;
			}
			Vector3 positionToFollowInLocal = gameObject.transform.InverseTransformPoint(positionToFollow);
			positionToFollowInLocal.x *= tempOffset;
			positionToFollowInLocal.y *= tempOffset;
			// Depth is dropped, so the object moves only in its x and y.
			positionToFollowInLocal.z = 0;
			// Scaled to 60 fps: at deltaTime 1/60 the blend equals responsiveness, and at 1/30 it
			// is twice that.
			float blendFactor = (responsiveness/(1f / 60f)) * deltaTime;
			currentOffset = currentOffset * (1.0f-blendFactor) + positionToFollowInLocal* blendFactor;
			gameObject.transform.position = gameObject.transform.position + currentOffset;
		}
		else {
			float tempFactor = returnFactor;

			if (tempFactor < 0){
				tempFactor = 0;
			}
			else if (tempFactor > 1){
				tempFactor = 1;
			}

			// Clamped to 0..1 so the offset shrinks or holds; e.g. 0.9 leaves about 0.35 of it
			// after ten calls.
			currentOffset = currentOffset * tempFactor;
			gameObject.transform.position = gameObject.transform.position + currentOffset;

			// Reset so the next press starts the ramp from zero again.
			timeSinceStarted = 0f;
		}
	}
}
