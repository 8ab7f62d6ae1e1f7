/*
 * Shaves a hair back to minimum length when its root is touched, and otherwise hands the stroke to
 * the scissors tool's Cut. The scissors instance is fetched from myHairDye.toolImplementations by
 * the kToolScissors index, and its cutoffs is zeroed before every stroke. A machine-hits-hair
 * sound stays alive while shaves or cuts keep happening.
 */
using UnityEngine;

public class ToolShave : ToolImplementation {

	private int soundFramesLeft;
	public ToolShave () {}
	
	public override void Initialize () {
		soundFramesLeft = 0;
	}
	
	/// <summary>
	/// Deactivating stops the hit sound at once and clears the countdown, so it does not resume.
	/// </summary>
	public override void SetActive (bool active) {
		if (!active) {
			myHairDye.toolSounds.shaveMachineHitsHair.Stop();
			soundFramesLeft = 0;
		}
	}
	public override void Action (Vector3 mousePosition, Vector3 previousMousePosition, float dt) {
		ToolCut toolCut = (ToolCut)myHairDye.toolImplementations[(int)ActiveTool.kToolScissors];
		toolCut.cutoffs = 0;
		
		bool shaveDidHappen = false;
		for (int i = 0; i < myHairDye.hairCount; i ++) {
			if (Shave(mousePosition, previousMousePosition, myHairDye.hairs[i], dt)) 
				shaveDidHappen = true;
		}

		if (shaveDidHappen){
			// The hit sound lasts 20 more Action calls after the last shave or cut. The counter
			// drops by one per call.
			soundFramesLeft = 20;
		}
	
	
		if (soundFramesLeft > 0 &&
			!myHairDye.toolSounds.shaveMachineHitsHair.isPlaying){
			myHairDye.toolSounds.shaveMachineHitsHair.Play();
		} else if (soundFramesLeft <= 0){
			myHairDye.toolSounds.shaveMachineHitsHair.Stop();
		}
		
		if (soundFramesLeft > 0)
			soundFramesLeft--;
		
		myHairDye.toolSounds.PlayRazor();
	}
	
	bool Shave (Vector3 mousePosition, Vector3 previousMousePosition, Hair hair, float dt) {

		// Shaved hair is skipped entirely, including the scissors fallback.
		if (hair.isShaved) return false;
		
		Vector3 mousePositionNew = hair.transform.InverseTransformPoint(mousePosition);
		
		float distance = Vector3.Distance(hair.p[0], mousePositionNew);
		// Only a touch within 0.07 of root point p[0], in local space, shaves. Anything else goes
		// to Cut with false.
		if (distance < .07f) {
			
			hair.PlayHairCutoffFromIndex(0);
			hair.length = Hair.kMinimumLength;
			hair.customLineRenderer.width = hair.baseWidth;
			hair.curlFactor = 0;
			hair.frizzFactor = 0;
			hair.isShaved = true;
			hair.shaveFactor = 0;
			
			// Rebuilds the points as an upright line: with vec = (0,1) - p[0], p[1] and p[2]
			// become vec times 0.33 and 0.66 times the new length.
			hair.p[3] = new Vector2(0, 1);
			Vector2 vec = hair.p[3] - hair.p[0];
			for (int i = 1; i < 3; i ++) {
				hair.p[i] = vec*i*.33f*hair.length;
			}
			
			hair.limitLength();
			hair.updateCurlFactor();
			hair.UpdatePositions();
			
			// Remove shampoo stuff
			hair.wetFactor = 0;
			hair.shampooFactor = -1;
			hair.RemoveShampoo();
		
			hair.centerColor1 = hair.baseColor;
			hair.centerColor2 = hair.tipColor;
			hair.UpdateColors();

			hair.playParticleSystemAtPosition(hair.customLineRenderer.transform.position);
			
			
			hair.tryRemoveAccessoriesAboveIndex(0);

			return true;
		}
		
		ToolCut toolCut = (ToolCut)myHairDye.toolImplementations[(int)ActiveTool.kToolScissors];
		return toolCut.Cut(mousePosition, previousMousePosition, hair, false);
	}
}
