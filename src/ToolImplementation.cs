using UnityEngine;

/// <summary>
/// Base of the hair tools. CharacterHolder creates one of each, calls Initialize, then sets
/// myHairDye, and sends every touch frame of the active tool to Action (world points on z = 0).
/// </summary>
public class ToolImplementation {

	public CharacterHolder myHairDye;
	
	public virtual void Initialize () {}
	
	/// <summary>
	/// Called with false when the finger lifts and when another tool is chosen.
	/// </summary>
	public virtual void SetActive (bool active) {}
	
	public virtual void Action (Vector3 mousePosition, Vector3 previousMousePosition, float dt) {}
	
	/// <summary>
	/// Ends the customer's reaction to the tool.
	/// </summary>
	public void PlayIdleAnimation () {
		myHairDye.characterAnimation.PlayIdleAnimation();
	}
	
	/// <summary>
	/// As in the straightener: true when a point of the strand lies within 0.2 of the finger (in the
	/// strand's space), or 0.4 while it is held, and then the strand is held.
	/// </summary>
	protected bool grabHair (Hair hair, Vector3 localMousePosition) {
		float minD = .2f;
		if (hair.wasGrabbedLastFrame)
			minD = .4f;
		
		for (int i = 0; i < 4; i ++) {
			if (Vector3.Distance(hair.p[i], localMousePosition) < minD) {
				hair.wasGrabbedLastFrame = true;
				return true;
			}
		}
		return false;
	}
	
	public float mouseDistance (Vector3 mousePosition, Vector3 previousMousePosition) {
		return Vector3.Distance(mousePosition, previousMousePosition);
	}
}
