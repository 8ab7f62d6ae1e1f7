/*
 * Curler: every touch frame plays its sound, touched or not, then the shared base adds curl at 0.6
 * a second to strands near the finger, capped at 0.96.
 */
using UnityEngine;

public class ToolCurl : ToolCurlStraightenFrizz {

	public ToolCurl () {}
	
	public override void Initialize () {
		base.Initialize();
		curlSpeed = .6f;
	}
	
	public override void Action (Vector3 mousePosition, Vector3 previousMousePosition, float dt) {
		myHairDye.toolSounds.PlayCurl();
		
		base.Action(mousePosition, previousMousePosition, dt);
	}
}
