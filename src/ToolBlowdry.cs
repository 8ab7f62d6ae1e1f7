using UnityEngine;

public class ToolBlowdry : ToolImplementation {

	public ToolBlowdry () {}
	
	public override void Initialize () {}
	
	public override void SetActive (bool active) {
		if (!active)
			PlayIdleAnimation();
	}
	
	public override void Action (Vector3 mousePosition, Vector3 previousMousePosition, float dt) {
		for (int i = 0; i < myHairDye.hairCount; i ++)
			Blowdry(mousePosition, myHairDye.hairs[i], dt);
		
		myHairDye.toolSounds.PlayBlowDry();
		// The face turns away from the dryer until the tool is let go.
		myHairDye.characterAnimation.PlayHairDryerAnimation();
		
		myHairDye.hairUpdates = 10;
	}
	
	/// <summary>
	/// Points within 0.5 of the dryer are blown away from it, harder the nearer they are and with
	/// a random flutter, and the strand dries.
	/// </summary>
	void Blowdry (Vector3 mousePosition, Hair hair, float dt) {
		mousePosition = hair.transform.InverseTransformPoint(mousePosition);
		
		bool didBlow = false;
		for (int i = 1; i < 4; i ++) {
			Vector2 toPoint = hair.p[i] - (Vector2)mousePosition;
			float d = toPoint.magnitude;
			if (d < .5f) {
				if (!hair.isShaved)
					hair.p[i] = hair.p[i] + toPoint.normalized*(.5f - d)*(1 + Random.value)*2*dt;
				didBlow = true;
			}
		}
		
		if (!didBlow) return;
		
		hair.wetFactor -= .3f*dt;
		if (hair.wetFactor < 0) hair.wetFactor = 0;
		hair.UpdateColors();
		
		if (hair.isShaved) return;
		
		hair.limitLength();
		hair.UpdatePositions();
		hair.goDownFramesLeft = 10;
	}
}
