using UnityEngine;

/// <summary>
/// Base of the curler, frizzer and straightener: strands near the finger gain curl and frizz at
/// the subclass's rates, and the customer reacts while hair is touched.
/// </summary>
public class ToolCurlStraightenFrizz : ToolImplementation {
	
	/// <summary>
	/// Added per second; the straightener leaves both at 0.
	/// </summary>
	protected float curlSpeed = 0;
	protected float frizzSpeed = 0;
	
	public ToolCurlStraightenFrizz () {}
	
	public override void Initialize () {}
	
	public override void SetActive (bool active) {
		if (!active)
			PlayIdleAnimation();
	}
	
	public override void Action (Vector3 mousePosition, Vector3 previousMousePosition, float dt) {
		bool didTouchHair = false;
		for (int i = 0; i < myHairDye.hairCount; i ++) {
			if (CurlAndFrizz(mousePosition, myHairDye.hairs[i], dt))
				didTouchHair = true;
		}
		
		if (didTouchHair)
			myHairDye.characterAnimation.PlayStyleAnimation();
		
		myHairDye.hairUpdates = 10;
	}
	
	bool CurlAndFrizz (Vector3 mousePosition, Hair hair, float dt) {
		if (hair.isShaved)
			return false;
		
		mousePosition = hair.transform.InverseTransformPoint(mousePosition);
		
		if (!grabHair(hair, mousePosition)) return false;
		
		if (curlSpeed <= 0 && frizzSpeed <= 0) return true;
		
		// Capped at 0.96, the most a saved haircut may hold.
		hair.curlFactor += curlSpeed*dt;
		if (hair.curlFactor > .96f) hair.curlFactor = .96f;
		hair.frizzFactor += frizzSpeed*dt;
		if (hair.frizzFactor > .96f) hair.frizzFactor = .96f;
		
		hair.updateCurlFactor();
		return true;
	}
}
