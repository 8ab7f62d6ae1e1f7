using UnityEngine;

public class ToolGrow : ToolImplementation {

	public ToolGrow () {}
	
	public override void Initialize () {}
	
	public override void SetActive (bool active) {}
	
	public override void Action (Vector3 mousePosition, Vector3 previousMousePosition, float dt) {
		for (int i = 0; i < myHairDye.hairCount; i ++)
			Grow(mousePosition, myHairDye.hairs[i], dt);
		
		myHairDye.toolSounds.PlayGrow();
		
		myHairDye.hairUpdates = 10;
	}
	
	/// <summary>
	/// A touched strand grows 0.3 a second up to its maximum. A shaved one first regrows: its
	/// shaveFactor, 0 when shaved, climbs 2 a second and at 1 the strand grows again.
	/// </summary>
	void Grow (Vector3 mousePosition, Hair hair, float dt) {
		mousePosition = hair.transform.InverseTransformPoint(mousePosition);
		
		if (!grabHair(hair, mousePosition)) return;
		
		if (hair.isShaved) {
			hair.shaveFactor += 2*dt;
			if (hair.shaveFactor < 1)
				return;
			hair.isShaved = false;
		}
		
		hair.length += .3f*dt;
		hair.ensureMinimumLength();
		hair.limitLength();
		hair.UpdatePositions();
		hair.goDownFramesLeft = 10;
	}
}
