/*
 * Frizzer: every touch frame plays its sound, touched or not, then the shared base adds frizz at
 * 0.6 a second to strands near the finger, capped at 0.96.
 */
using UnityEngine;

public class ToolFrizz : ToolCurlStraightenFrizz {

	public ToolFrizz () {}
	
	public override void Initialize () {
		base.Initialize();
		frizzSpeed = .6f;
	}
	
	public override void Action (Vector3 mousePosition, Vector3 previousMousePosition, float dt) {
		myHairDye.toolSounds.PlayFrizz();
		
		base.Action(mousePosition, previousMousePosition, dt);
	}
}
