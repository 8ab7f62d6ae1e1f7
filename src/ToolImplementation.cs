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
	
	public float mouseDistance (Vector3 mousePosition, Vector3 previousMousePosition) {
		return Vector3.Distance(mousePosition, previousMousePosition);
	}
}
