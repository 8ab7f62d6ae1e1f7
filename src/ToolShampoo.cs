/*
 * Adds shampoo bubbles to hairs near the pointer. Each hair carries up to four ShampooParticle
 * objects, each pinned to one line-renderer point, and one sound plays per Action call if any new
 * bubble was made.
 */
using UnityEngine;
using System.Collections;

public class ToolShampoo : ToolImplementation {

	private ArrayList soundNames = new ArrayList();

	public ToolShampoo () {}
	
	public override void Initialize () {
	    soundNames.Add("shampoo_action1");
	    soundNames.Add("shampoo_action2");
	    soundNames.Add("shampoo_action3");
	}
	
	public override void SetActive (bool active) {

	}
	public override void Action (Vector3 mousePosition, Vector3 previousMousePosition, float dt) {
		bool shampooedHair = false;
		for (int i = 0; i < myHairDye.hairCount; i ++) {

			// Every hair is tested, so one touch can shampoo several hairs.
			if (Shampoo (mousePosition, myHairDye.hairs[i]))
				shampooedHair = true;
		}

		if (shampooedHair){
		SoundManager.SharedInstance.PlayUniqueSoundClipInGroup(soundNames, "Sounds/");
		}
	}
	
	bool Shampoo (Vector3 mousePosition, Hair hair) {
		mousePosition = hair.transform.InverseTransformPoint(mousePosition);

		// Picks the nearest of the four control points within 0.15 in the hair's local space.
		float minDistance = .15f;
		int indexToAddParticle = -1;
		for (int i = 0; i < 4; i ++) {
			float d = Vector3.Distance(hair.p[i], mousePosition);
			if (d < minDistance) {
				minDistance = d;
				indexToAddParticle = i;
			}
		}
		
		if (indexToAddParticle < 0) return false;
		
		if (indexToAddParticle >= 0 && hair.shampooParticles.Count < 4) {
		
			// Integer arithmetic with the multiply done first: with 10 line points, control point
			// 3 gives 30/4 = 7.
			int indexInHair = indexToAddParticle*hair.lengthOfLineRenderer/4;
			if (indexInHair < 0) indexInHair = 0;
			else if (indexInHair > hair.lengthOfLineRenderer - 1) indexInHair = hair.lengthOfLineRenderer - 1;
			
			// Check to see if there is already a particle at this index
			foreach (ShampooParticle sParticle in hair.shampooParticles) {
				// Touching an occupied point only bounces its bubble and counts as no new shampoo,
				// so no sound plays.
				if (sParticle.pointIndex == indexInHair) {
					sParticle.Bounce();
					
					return false;
				}
			}
			
			GameObject go = new GameObject();
			go.name = "BubbleHolder";
			ShampooParticle shampooParticle = (ShampooParticle)go.AddComponent("ShampooParticle");
			shampooParticle.objectToFollow = hair;
			shampooParticle.pointIndex = indexInHair;
			
		
			hair.shampooParticles.Add(shampooParticle);
			// Bubbles are parented under this scene object, not under the hair, so it must exist.
			GameObject GOholder = GameObject.Find("BubbleParticlesHolder");
			go.transform.parent = GOholder.transform;
			
			hair.shampooFactor = 60;
			
			return true;
		}
		
		return false;
	}
}
