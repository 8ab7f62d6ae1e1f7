using UnityEngine;

/// <summary>
/// The colour spray: the parts of a strand near the finger take on the chosen bucket's colours,
/// root to tip, and so does the foam on it.
/// </summary>
public class ToolPaint : ToolImplementation {

	public ToolPaint () {}
	
	public override void Initialize () {}
	
	public override void SetActive (bool active) {
		if (!active)
			PlayIdleAnimation();
	}
	
	public override void Action (Vector3 mousePosition, Vector3 previousMousePosition, float dt) {
		for (int i = 0; i < myHairDye.hairCount; i ++)
			Paint(mousePosition, myHairDye.hairs[i], dt);
		
		myHairDye.toolSounds.PlaySpray();
		myHairDye.characterAnimation.PlayFaceSprayAnimation();
	}
	
	void Paint (Vector3 mousePosition, Hair hair, float dt) {
		mousePosition = hair.transform.InverseTransformPoint(mousePosition);
		
		// Each control point within 0.2 moves its colour 3*dt of the way to the bucket's: the
		// root to the hair colour, points 1 and 2 to the centre colours, the tip to the tip colour.
		bool didPaint = false;
		float amount = 3*dt;
		SharedGameState state = SharedGameState.Instance;
		for (int i = 0; i < 4; i ++) {
			if (Vector3.Distance(hair.p[i], mousePosition) > .2f) continue;
			
			didPaint = true;
			if (i == 0)
				hair.baseColor = Color.Lerp(hair.baseColor, state.activeColor, amount);
			else if (i == 1)
				hair.centerColor1 = Color.Lerp(hair.centerColor1, state.activeCenterColor1, amount);
			else if (i == 2)
				hair.centerColor2 = Color.Lerp(hair.centerColor2, state.activeCenterColor2, amount);
			else
				hair.tipColor = Color.Lerp(hair.tipColor, state.activeTipColor, amount);
		}
		
		if (!didPaint) return;
		
		hair.UpdateColors();
		
		foreach (ShampooParticle shampooParticle in hair.shampooParticles)
			shampooParticle.Paint(state.activeColor);
	}
}
