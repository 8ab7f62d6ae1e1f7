/*
 * Rinses hairs under the pointer. Control points within 0.2 horizontally are pushed down and made
 * wetter, and shampoo is cleared from any hair touched. Each Action also moves and runs the shower
 * handle, picks the water-on-head sound by a downward ray against the head collider, and sets
 * hairUpdates to 10. Initialize must run first, since it finds the handle by scene name.
 */
using UnityEngine;

public class ToolShower : ToolImplementation {
	
	private GameObject showerColliderLeft;
	private GameObject showerColliderRight;
	private ShowerHandle showerHandle;
	
	public ToolShower () {}

	public override void Initialize () {
		GameObject go = GameObject.Find("ShowerHandle");
		showerHandle = (go.GetComponent("ShowerHandle") as ShowerHandle);
		
		showerColliderLeft = GameObject.Find("ShowerParticleCollider_Left");
		showerColliderRight = GameObject.Find("ShowerParticleCollider_Right");
	}
	
	/// <summary>
	/// Only deactivation acts. activeTool is cleared only if it is still the shower.
	/// </summary>
	public override void SetActive (bool active) {
	
		if (!active){
		   showerHandle.SetInactive();
		   showerHandle.StopShower();
		   PlayIdleAnimation();
		   myHairDye.toolSounds.StopAllSounds();
	       if (SharedGameState.Instance.activeTool == ActiveTool.kShower){
		
		      SharedGameState.Instance.activeTool = ActiveTool.kNoTool;
	      }
	}
	}
	public override void Action (Vector3 mousePosition, Vector3 previousMousePosition, float dt) {
		for (int i = 0; i < myHairDye.hairCount; i ++) {
			Shower(mousePosition, dt, myHairDye.hairs[i]);
		}
		
		showerHandle.MoveTo(new Vector3(mousePosition.x, mousePosition.y, .2f));
		showerHandle.Shower();
		
		
		if (didHitHead (mousePosition))	{
			myHairDye.toolSounds.PlayWaterHitsHeadSound();
		}
		else {
			myHairDye.toolSounds.StopWaterHitsHeadSound();
		}
		
		myHairDye.toolSounds.PlayShower();
		myHairDye.characterAnimation.PlayShowerAnimation();
	
		myHairDye.hairUpdates = 10;
	}
	
	void Shower (Vector3 mousePosition, float dt, Hair hair) {
		bool didSomething = false;

		// Root point 0 is skipped, so only points 1 to 3 move.
		for (int i = 1; i < 4; i ++) {
			Vector2 p = hair.customLineRenderer.transform.TransformPoint(hair.p[i]);
			float dx = mousePosition.x - p.x;
			// Only horizontal distance counts, so everything in the column below the shower is
			// hit.
			if (dx < .2f && dx > -.2f) {
				if (!hair.isShaved) {
					// Wetness grows once per point in range, up to three times a call. Point i
					// sinks by i*1.2*dt: at dt 0.016 the tip drops about 0.058.
					hair.wetFactor += 1.6f*.03f*dt;
					p.y -= i*1.2f*dt;
					hair.p[i] = hair.customLineRenderer.transform.InverseTransformPoint(p);
					hair.goDownFramesLeft = 10;
				}
				// Shaved hair in range still counts, so it loses shampoo even though nothing
				// moves.
				didSomething = true;
			}
		}
		if (didSomething) {
			hair.shampooFactor = -.1f;
			hair.RemoveShampoo();
			hair.UpdateColors();
		
			hair.limitLength();
			hair.UpdatePositions();
		}
		
	}
	

	
	bool didHitHead (Vector3 mousePosition)
	{
		Ray ray = new Ray();

		ray.origin = mousePosition;
		// The ray starts at the pointer and goes straight down for up to 100 units.
		ray.direction = Vector3.down;

		RaycastHit hit;
		if (myHairDye.headCollider.collider.Raycast (ray, out hit, 100)) {
			return true;
		}

		return false;
	}
}
