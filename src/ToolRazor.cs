using UnityEngine;

/// <summary>
/// Shaves as the shaver does, while the customer reacts to the razor.
/// </summary>
public class ToolRazor : ToolShave {

	public ToolRazor () {}
	
	public override void SetActive (bool active) {
		base.SetActive(active);
		if (!active)
			PlayIdleAnimation();
	}
	
	public override void Action (Vector3 mousePosition, Vector3 previousMousePosition, float dt) {
		base.Action(mousePosition, previousMousePosition, dt);
		
		myHairDye.characterAnimation.PlayRazorAnimation();
	}
}
