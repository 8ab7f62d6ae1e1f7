/*
 * Straightens hairs near the pointer, wearing off frizz before curl, then runs the base class's
 * handling for every call.
 */
using UnityEngine;

public class ToolStraighten : ToolCurlStraightenFrizz {

	public ToolStraighten () {}
	
	public override void Initialize () {
		base.Initialize();
	}
	
	public override void SetActive (bool active) {
		base.SetActive(active);
	}
	
	public override void Action (Vector3 mousePosition, Vector3 previousMousePosition, float dt) {
		for (int i = 0; i < myHairDye.hairCount; i ++)
			Straighten(mousePosition, myHairDye.hairs[i], dt);
		
		myHairDye.toolSounds.PlayStraighten();
		
		// Base is just curls/frizz
		base.Action(mousePosition, previousMousePosition, dt);
	}
	
	void Straighten (Vector3 mousePosition, Hair hair, float dt) {
		if (hair.isShaved)
			return;
		
		mousePosition = hair.transform.InverseTransformPoint(mousePosition);
		
		float minD = .2f;
		if (hair.wasGrabbedLastFrame)
			minD = .4f;
		
		int indexOfClosest = -1;
		// Takes the first of points 0 to 2 within range, not the nearest, and never tests the tip.
		// The range is 0.4 instead of 0.2 for a hair grabbed last frame, so a held hair is not
		// lost.
		for (int i = 0; i < 3; i ++) {
			float d = Vector3.Distance(hair.p[i], mousePosition);
			if (d < minD) {
				indexOfClosest = i;
				break;
			}
		}
		
		if (indexOfClosest < 0) return;
		
		hair.wasGrabbedLastFrame = true;
		
		// Frizz, and only after it is gone curl, falls at 0.6 per second, clamped at 0. Once both
		// reach zero, the hair bounces on each later call.
		if (hair.frizzFactor > 0) {
			hair.frizzFactor -= .6f*dt;
			if (hair.frizzFactor < 0) hair.frizzFactor = 0;
		}
		else if (hair.curlFactor > 0) {
			hair.curlFactor -= .6f*dt;
			if (hair.curlFactor < 0) hair.curlFactor = 0;
		}
		
		if (hair.curlFactor <= 0 && hair.frizzFactor <= 0) {
			hair.BounceHair();
		}
	
		hair.updateCurlFactor();
	}
}
