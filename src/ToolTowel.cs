/*
 * Towel-dries hairs by dragging their control points with the pointer, and lowers wetness and
 * shampoo on any hair it touches. A sound plays when a hair was touched and mouseDistance over dt
 * exceeds 0.002, and hairUpdates is set to 10 on every call.
 */
using UnityEngine;
using System.Collections;

public class ToolTowel : ToolImplementation {

	private ArrayList soundNames = new ArrayList();
	
	public ToolTowel () {}
	
	public override void Initialize () {
		soundNames.Add("towel_action_1");
		soundNames.Add("towel_action_2");
		soundNames.Add("towel_action_3");
	}
	
	public override void SetActive (bool active) {}
	
	public override void Action (Vector3 mousePosition, Vector3 previousMousePosition, float dt) {
		bool didTouchHair = false;
		for (int i = 0; i < myHairDye.hairCount; i ++) {
			if (Comb(mousePosition, previousMousePosition, dt, myHairDye.hairs[i]))
				didTouchHair = true;
		}
		
		float mouseSpeed = mouseDistance(mousePosition, previousMousePosition) / dt;

		if (didTouchHair && mouseSpeed > .002f){
			SoundManager.SharedInstance.PlayUniqueSoundClipInGroup(soundNames, "Sounds/");
		}
		
		myHairDye.hairUpdates = 10;
	}
		
	bool Comb (Vector3 mousePosition, Vector3 previousMousePosition, float dt, Hair hair) {
		
		mousePosition = hair.transform.InverseTransformPoint(mousePosition);
		previousMousePosition = hair.transform.InverseTransformPoint(previousMousePosition);
		
		Vector2 dP = new Vector2(mousePosition.x - previousMousePosition.x, mousePosition.y - previousMousePosition.y);
		
		float minDistance = .1f;
		if (hair.wasGrabbedLastFrame)
			minDistance = .4f;
		
		// Points within the radius keep their real distance; others are capped at it and get no
		// pull. The radius is 0.1, or 0.4 for a hair grabbed last frame.
		float newMinDistance = minDistance;
		int indexOfClosest = -1;
		float[] distanceToPoint = new float[4];
		for (int i = 0; i < 4; i ++) {
			float d = Vector2.Distance(hair.p[i], mousePosition);
			if (d < minDistance) {
				distanceToPoint[i] = d;
			}
			else {
				distanceToPoint[i] = minDistance;
			}
			if (d < newMinDistance) {
				newMinDistance = d;
				indexOfClosest = i;
			}
		}
		
		// A miss releases the grip, and UpdateHair keeps running while goDownFramesLeft is above
		// zero.
		if (indexOfClosest < 0) {
			hair.wasGrabbedLastFrame = false;
			if (hair.goDownFramesLeft > 0)
				hair.UpdateHair();
			
			return false;
		}
		
		hair.wetFactor -= .12f*dt;
		
		hair.shampooFactor = -.1f;
		hair.RemoveShampoo();
		hair.UpdateColors();
		
		// Shaved hair dries and loses shampoo but is never moved.
		if (hair.isShaved)
			return true;
		
		// Grabbing the tip of a hair longer than 0.15 replaces the distances of points 0 to 2 with
		// fixed ones, so the middle follows less. At radius 0.1, point 1 gets 0.09 and point 2
		// gets 0.08.
		if (indexOfClosest == 3 && hair.length > .15f) {
			for (int i = 0; i < 3; i ++)
				distanceToPoint[i] = minDistance - i*.1f*minDistance;
		}
		
		hair.wasGrabbedLastFrame = true;
		// Each point's pull is the mouse motion times 3 times (radius minus distance). At radius
		// 0.1, a point 0.04 away moves 0.18 of the motion.
		for (int i = 1; i < 4; i ++)
			hair.p[i] = hair.p[i] + dP*3.0f*(minDistance - distanceToPoint[i]);
		
		hair.limitLength();
		hair.UpdatePositions();
		
		if (hair.length > .2f) {
			// Random.value lies in 0 to 1, giving 5 to 10 frames.
			hair.goDownFramesLeft = (int)(Random.value*5 + 5);
		}
		return true;
	}
}
