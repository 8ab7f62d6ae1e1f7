/*
 * Lets the player drag accessories off a table onto the scene, then pinch to scale and twist to
 * rotate them. Start collects the templates tagged Accessory. Touching a template spawns a copy
 * from Resources and hides the template, while touching a copy already spawned picks it up again.
 * The first finger moves the active accessory, taking depth from height and fading the table
 * shadow. A second finger scales and rotates it once it has left the table. Releasing the first
 * finger passes it to CharacterHolder, and the order of spawnedAccessories sets each zOffset.
 */
using UnityEngine;
using System.Collections;

public class ToolGroupAccessories : MonoBehaviour {

	ArrayList accessories = new ArrayList(); // Contains all THE available accessories as Game Objects
	public ArrayList spawnedAccessories = new ArrayList(); // Contains all the spawned accessories as Game Objects
	
	private GameObject activeAccessory; // Current accessory
	private GameObject activeShadow; // Current accessory shadow

	private float	scale = 1f; // Current scale *** Used to Calculate From ***
	
	private int firstFinger; // Current first finger id
	private int secondFinger; // Current second finger id
	
	private float initialDistance; // Used to calculate the % difference between two finger distances
	private float initialScale; // Used to Calculate the scale 
	
	private Quaternion previousAngle; // Used to Calculate the Angle 
	
	
	private Vector3 positionOffset; // Used to Calculate the offset of a new spawn / moved accessory
	
	
	
	// Runs the first time the App or the Toolgroup is used - Initiates the entire thing
	void Start () {
		// FindGameObjectsWithTag returns only active objects, so templates must be active when
		// Start runs; each one gets its own shadow instance parented beside it.
		foreach (GameObject accessory in GameObject.FindGameObjectsWithTag("Accessory"))
		{
			accessories.Add(accessory);
			
			accessory.GetComponent<AccessoryHolder>().accessoryShadow = 
				(GameObject) GameObject.Instantiate (Resources.Load ("Accessories/AccessoryShadow"));
			
			accessory.GetComponent<AccessoryHolder>().accessoryShadow.transform.parent = accessory.transform.parent;
			accessory.GetComponent<AccessoryHolder>().resetShadow();
		}
	}
	
	// Adds the events    
	void OnEnable() {
        FingerGestures.OnFingerUp 		+= onTouchUp;
        FingerGestures.OnFingerDown 	+= onTouchBegan;        
        FingerGestures.OnFingerMove   	+= onTouchMoved;
		
		// A finger id of -1 means no finger is tracked; resetting here drops any gesture that
		// disabling interrupted.
		firstFinger = -1;
		secondFinger = -1;
    }

 	// Removes the events
    void OnDisable() {
		FingerGestures.OnFingerUp 		-= onTouchUp;
        FingerGestures.OnFingerDown 	-= onTouchBegan;		
		FingerGestures.OnFingerMove   	-= onTouchMoved;
	}

	// Utility functions

	// Gets the z value of the position of the table the accessory was thrown from
	private Vector3 startPositionForAccessory(GameObject accessory) {
		Accessory a = accessory.GetComponent<Accessory>();
		
		return a.startPosition;
	}

	// Makes sure that accessories will be big enough if thrown from the head of the character
	private float scaleCompensationForAccessory(GameObject accessory) {
		Vector3 sPos = startPositionForAccessory(accessory);
		// Depth factor measured from the active accessory's z and floored at 1, so it never
		// reduces the base scale; start z 3 and accessory z 0.5 give 2.5.
		float distanceToTable = sPos.z - activeAccessory.transform.position.z;
		
		if (distanceToTable < 1f) {
			distanceToTable = 1f;
		}
		
		return distanceToTable;
	}

	// When a finger moves


	// Resize this thing
	private void onTouchMoved(int fingerIndex, Vector2 fingerPos) {

		if (activeAccessory == null)
			return;
		
		// Only the first finger drags; the pinch block below also runs on any move while two
		// fingers are down.
		if (fingerIndex == firstFinger) {
			FingerGestures.Finger finger = FingerGestures.GetFinger(firstFinger);
			
			if (finger == null) {
				Debug.Log("Finger was null! moved");
				return;
			}
			
			Accessory accessory = activeAccessory.GetComponent<Accessory>();
			
			Vector3 fingerPosition = FingerUtils.GetWorldPos(finger.Position);
      		Vector3 position = fingerPosition + positionOffset;
			
			Vector3 spawnPos = startPositionForAccessory(activeAccessory);
			// Raising the accessory above its spawn height brings z down one for one: spawn y -2,
			// z 3 and finger y -1 give z 2. Only the first matching clamp applies: not below
			// GetZposition, not above 0.5 once it has left the table, otherwise not above the
			// spawn z.
			position.z = spawnPos.z - (position.y - spawnPos.y);
			

			if (position.z < GetZposition()) {
				position.z = GetZposition();
			} else if (accessory.didLeaveTable && position.z > 0.5f) {
				position.z = 0.5f;
			} else if (position.z > spawnPos.z) {
				position.z = spawnPos.z;
			}
			
			// The z difference is used as the screen-point distance, so the world point lands at
			// the accessory's new depth under the finger.
			float distance = Camera.main.transform.position.z - position.z;
			Vector3 screenPosition = new Vector3(fingerPos.x, fingerPos.y, distance);
			
			Vector3 wPosition = Camera.main.ScreenToWorldPoint(screenPosition);
			
			// The accessory cannot go below the height it spawned at.
			if(wPosition.y < startPositionForAccessory(activeAccessory).y)
				wPosition.y = startPositionForAccessory(activeAccessory).y;	
			
			// Updates the accessory shadow's opacity
			if (!accessory.didLeaveTable) {
				float spLeft = spawnPos.z - 0.5f;
				// Opacity falls linearly from 1 at the spawn z to 0 at z 0.5; with spawn z 2.5, a
				// wPosition.z of 1.5 gives 1 − 1/2 = 0.5.
				float shadowOpacity = 1-((spawnPos.z - wPosition.z)/spLeft);
				Color rColor = new Color (1,1,1,shadowOpacity);
				activeShadow.renderer.material.color = rColor;
			}
			
			
			// Makes sure that a shadowless accessory "stays" off limits.
			
			if (!accessory.didLeaveTable && wPosition.z < 0.5f) {
				accessory.didLeaveTable = true;
                activeShadow = null;
			}
			
			// If the shadow still exists, make sure it's in the right position.
			if (activeShadow != null) {
				Vector3	sPosition = activeAccessory.transform.position;
				// The shadow follows x and z but keeps its own height.
				sPosition.y = activeShadow.transform.position.y;

				activeShadow.transform.position = sPosition;
			}


			activeAccessory.transform.position = wPosition;
			
			float scaleCompensation = scaleCompensationForAccessory(activeAccessory);
            
			float newScale = scaleCompensation * scale;
			
			// Size is the depth factor times the base scale, clamped to the template's limits; z
			// scale stays 1.
			if(newScale > accessory.maxAccessoryScale)
				newScale = accessory.maxAccessoryScale;
			else if(newScale < accessory.minAccessoryScale)
				newScale = accessory.minAccessoryScale;
			
			Vector3 newScaleVec3 = new Vector3(newScale, newScale, 1f);
			
			activeAccessory.transform.localScale = newScaleVec3;
		}
		
		if (firstFinger > -1 && secondFinger > -1) {
			if (activeAccessory == null)
				return;
			
			Accessory accessory = activeAccessory.GetComponent<Accessory>();
				
			// Pinching acts only on accessories that have left the table.
			if (!accessory || (accessory && !accessory.didLeaveTable))
				return;
			
			float dist = fingerDistances();
			
			// Scales by the ratio of current to starting finger distance: initialScale 0.8 and a
			// spread from 100 to 150 give 1.2.
			scale = initialScale * dist / initialDistance;
			
			float scaleCompensation = scaleCompensationForAccessory(activeAccessory);
			
			float newScale = scaleCompensation * scale;
			
			if(newScale > accessory.maxAccessoryScale)
				newScale = accessory.maxAccessoryScale;
			else if(newScale < accessory.minAccessoryScale)
				newScale = accessory.minAccessoryScale;
			
			Vector3 newScaleVec3 = new Vector3(newScale, newScale, 1f);
			
			activeAccessory.transform.localScale = newScaleVec3;
			
			float angle = activeAccessory.transform.rotation.eulerAngles.z;
			
			float delta = fingerAngle().eulerAngles.z - previousAngle.eulerAngles.z;
			
			// Wraps the change into -180..180 so crossing the 0/360 seam does not spin the
			// accessory; 350 becomes -10, applied as -25 degrees after the 2.5 gain.
			if (delta > 180)
				delta -= 360;
			else if (delta < -180)
				delta += 360;
			
			angle += delta * 2.5f;
			
			activeAccessory.transform.rotation = 
				Quaternion.Euler(new Vector3(0,0, angle));
			
			// Stored on every move so each delta is incremental.
			previousAngle = fingerAngle();
		}
	}

	// When a finger releases the screen	
    private void onTouchUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown) {
		if (fingerIndex == firstFinger) {
			// Lifting the first finger ends the whole gesture, including any pinch.
			firstFinger = -1;
			secondFinger = -1;
			
			if (activeAccessory == null) {
				return;
			}

			// Removed first and re-added only if CharacterHolder accepts the drop, so a refused
			// accessory leaves the list and an accepted one moves to its end.
			spawnedAccessories.Remove(activeAccessory);

			//Throw accessory away if necessary
			Accessory accessory = activeAccessory.GetComponent<Accessory>();
			CharacterHolder characterHolder = GameObject.Find("SetupScene").GetComponent<CharacterHolder>();
			
			if (accessory.isHat) {
				if (characterHolder.DropHat(activeAccessory))
					spawnedAccessories.Add(activeAccessory);
			} else {
				if (characterHolder.DropAccessory(activeAccessory))
					spawnedAccessories.Add(activeAccessory);
			}			
			
			activeAccessory = null;
			positionOffset = Vector3.zero;
			
			// Renumbers the z offsets after the list changed.
			UpdateZPositions();
		}
		
		if (fingerIndex == secondFinger)
			secondFinger = -1;
	}

	// When a finger first touches the screen
    private void onTouchBegan(int fingerIndex, Vector2 fingerPos) {
		if (firstFinger < 0) {
			Ray ray = Camera.main.ScreenPointToRay(fingerPos);
			// Only colliders on layer 9 within 100 units are hit.
			int mask = 1 << 9;
			
			RaycastHit hit;
			
			bool hitSomething = Physics.Raycast(ray, out hit, 100, mask);
			if (!hitSomething)
				return;
			
			//Check if anything from the main accessory table was hit
			foreach (GameObject accessory in accessories) {
				if (accessory.collider == hit.collider) {
					// A fresh copy is loaded by the template's accessoryName and placed where the
					// template sits; the template is hidden while the copy is held.
					activeAccessory = (GameObject) GameObject
						.Instantiate (
							Resources.Load("Accessories/" + accessory.GetComponent<AccessoryHolder>().accessoryName));

					activeAccessory.transform.position = accessory.transform.position;

					if (accessory.GetComponent<AccessoryHolder>().isHat == true) {
						activeAccessory.AddComponent<Hat>(); // Script

						if(accessory.GetComponent<AccessoryHolder>().isGlasses == true) {
							activeAccessory.GetComponent<Accessory>().isGlasses = true;
						}

					} else {
						activeAccessory.AddComponent<Accessory>(); // Script
					}

					activeAccessory.transform.localScale =  accessory.transform.localScale;
					
					Vector3 fingerPosition = FingerUtils.GetWorldPos(fingerPos);
					fingerPosition.z = 0f;
					
					// The offset keeps the grab point under the finger; because the finger's z is
					// zeroed, the offset also carries the template's z, but onTouchMoved
					// recomputes z.
					positionOffset = accessory.transform.position - fingerPosition;
					
					accessory.SetActive(false);
					
					activeAccessory.GetComponent<Accessory>().parentAccessory = accessory;
					activeAccessory.GetComponent<Accessory>().initialScale = accessory.transform.localScale;
					
					activeAccessory.GetComponent<Accessory>().maxAccessoryScale = accessory.GetComponent<AccessoryHolder>().maxAccessoryScale;
					activeAccessory.GetComponent<Accessory>().minAccessoryScale = accessory.GetComponent<AccessoryHolder>().minAccessoryScale;
					
					spawnedAccessories.Add(activeAccessory);
					
					// The template's x scale becomes the base scale, and the pinch starting scale
					// is 1.
					scale = accessory.transform.localScale.x;
					initialScale = 1f;
					
					firstFinger = fingerIndex;
					
					activeShadow = accessory.GetComponent<AccessoryHolder>().accessoryShadow;
					
					break;
				}				
			}
			
			//Check if any spawned accessories were touched
			if (activeAccessory == null) {
				foreach (GameObject accessory in spawnedAccessories) {
					if (accessory.collider == hit.collider) {
						Accessory scriptedAccessory = accessory.GetComponent<Accessory>();
						// Picking up a spawned accessory detaches it from the character and moves
						// it to the end of the list, so it gets the last z offset.
						scriptedAccessory.StopFollowingHair(true);

						activeAccessory = accessory;
						firstFinger = fingerIndex;
						
						accessory.transform.parent = null;
						
						spawnedAccessories.Remove(accessory);
						spawnedAccessories.Add(accessory);
						
						Vector3 fingerPosition = FingerUtils.GetWorldPos(fingerPos);
						fingerPosition.z = 0f;
						
						positionOffset = accessory.transform.position - fingerPosition;
						
						UpdateZPositions();
						
						// Dividing by the depth factor lets onTouchMoved reproduce the current
						// size: localScale 2 and factor 2.5 give 0.8, and 0.8 × 2.5 = 2.
						initialScale = accessory.transform.localScale.x / scaleCompensationForAccessory(accessory);
						scale = accessory.transform.localScale.x / scaleCompensationForAccessory(activeAccessory);
						
						break;
					}				
				}
			}
		} else if (secondFinger < 0) {
			Ray ray = Camera.main.ScreenPointToRay(new Vector3(fingerPos.x, fingerPos.y, 0));
			RaycastHit hit;
			
			bool hitSomething = Physics.Raycast(ray, out hit);
			if (hitSomething) {
				// A second finger on the ToolsTable drops the held accessory as if the first
				// finger had lifted, and is not tracked as the second finger.
				if (hit.collider.tag == "ToolsTable") {
					onTouchUp(firstFinger, Vector3.zero, 0);
					return;
				}
			}
			
			secondFinger = fingerIndex;
			
			// Starting values for the pinch; later scale and rotation are measured against them.
			initialDistance = fingerDistances();
			
			previousAngle = fingerAngle();
			
			if (activeAccessory != null) {
				// initialScale is based on the accessory's current size, so the pinch starts from
				// how it looks now.
				initialScale = activeAccessory.transform.localScale.x / scaleCompensationForAccessory(activeAccessory);
			}
		}
	}
	
	private float fingerDistances() {
		FingerGestures.Finger finger1 = FingerGestures.GetFinger(firstFinger);
		FingerGestures.Finger finger2 = FingerGestures.GetFinger(secondFinger);
		
		// A missing finger yields a distance of 1 instead of failing.
		if (finger1 == null || finger2 == null) {
			Debug.Log("Finger was null - Distances!");
			return 1f;
		}
		
		return Vector2.Distance(finger1.Position, finger2.Position);
	}
	
	private Quaternion fingerAngle() {
		FingerGestures.Finger finger1 = FingerGestures.GetFinger(firstFinger);
		FingerGestures.Finger finger2 = FingerGestures.GetFinger(secondFinger);
		
		if (finger1 == null || finger2 == null) {
			Debug.Log("Finger was null!");
			return Quaternion.Euler(Vector3.zero);
		}
		
		// Angle in degrees of the line from finger 2 to finger 1, negated into the z rotation;
		// 3.1415 approximates pi.
		float angle = Mathf.Atan2(finger1.Position.y - finger2.Position.y,
			finger1.Position.x - finger2.Position.x) * 180f / 3.1415f;
		
		Quaternion rotation = Quaternion.Euler(new Vector3(0, 0, -angle));
		
		return rotation;
	}
	
	private void UpdateZPositions() {
		// Offsets start at 0.1 and grow by 0.0001 per entry in list order, so three accessories
		// get 0.1, 0.1001 and 0.1002.
		float z = 0.1f;

		//Arrange accessories by z position
		foreach (GameObject accessory in spawnedAccessories) {
			Accessory scriptedAccessory = accessory.GetComponent<Accessory>();
			scriptedAccessory.zOffset = z;
			z += 0.0001f;
		}
	}
	
	private float GetZposition() {
		float z = 0.1f;
		
		// Lowest z allowed for a dragged accessory, two steps past the last offset
		// UpdateZPositions assigns; with 3 spawned it is 0.1004.
		z += (spawnedAccessories.Count + 1) * 0.0001f;
		
		return z;
	}
}
