using UnityEngine;
using System.Collections;

public class ToolComb : ToolImplementation {

	private ArrayList soundNames = new ArrayList();
	
	public ToolComb () {}
	
	public override void Initialize () {
		soundNames.Add("comb_action_1");
		soundNames.Add("comb_action_2");
		soundNames.Add("comb_action_3");
	}
	
	public override void SetActive (bool active) {}
	
	public override void Action (Vector3 mousePosition, Vector3 previousMousePosition, float dt) {
		bool didTouchHair = false;
		for (int i = 0; i < myHairDye.hairCount; i ++) {
			if (Comb(mousePosition, previousMousePosition, myHairDye.hairs[i]))
				didTouchHair = true;
		}
		
		float mouseSpeed = mouseDistance(mousePosition, previousMousePosition) / dt;
		
		if (didTouchHair && mouseSpeed > .002f)
			SoundManager.SharedInstance.PlayUniqueSoundClipInGroup(soundNames, "Sounds/");
		
		myHairDye.hairUpdates = 10;
	}
	
	/// <summary>
	/// The point nearest the finger moves with it, and so does the rest of the strand beyond it;
	/// the points between it and the root follow less, the nearer the root.
	/// </summary>
	bool Comb (Vector3 mousePosition, Vector3 previousMousePosition, Hair hair) {
		if (hair.isShaved)
			return false;
		
		mousePosition = hair.transform.InverseTransformPoint(mousePosition);
		previousMousePosition = hair.transform.InverseTransformPoint(previousMousePosition);
		
		Vector2 dP = new Vector2(mousePosition.x - previousMousePosition.x, mousePosition.y - previousMousePosition.y);
		
		// The grab radius is 0.1, or 0.3 while the strand is held, so a fast drag keeps it.
		float minDistance = .1f;
		if (hair.wasGrabbedLastFrame)
			minDistance = .3f;
		
		int indexOfClosest = -1;
		for (int i = 1; i < 4; i ++) {
			float d = Vector2.Distance(hair.p[i], mousePosition);
			if (d < minDistance) {
				minDistance = d;
				indexOfClosest = i;
			}
		}
		
		if (indexOfClosest < 0) {
			hair.wasGrabbedLastFrame = false;
			if (hair.goDownFramesLeft > 0)
				hair.UpdateHair();
			
			return false;
		}
		
		hair.wasGrabbedLastFrame = true;
		for (int i = 1; i < 4; i ++) {
			float weight = 1;
			if (i < indexOfClosest)
				weight = (float)i/indexOfClosest;
			hair.p[i] = hair.p[i] + dP*weight;
		}
		
		hair.limitLength();
		hair.UpdatePositions();
		
		if (hair.length > .2f)
			hair.goDownFramesLeft = (int)(Random.value*5 + 5);
		
		return true;
	}
}
