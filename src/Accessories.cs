/*
 * Lets the player drag accessories from spawn points onto a character with one finger, and pinch
 * with a second finger to scale and rotate them. Each AccessoryGroup keeps one waiting instance at
 * its spawn point, created from a Resources prefab whose name cycles through its list.
 * onTouchBegan picks an accessory by raycast and records the drag finger, a second touch sets the
 * pinch baseline, onTouchMoved and Update move and size it, and onTouchUp hands it to
 * CharacterHolder or destroys it and then refills the group. Placed accessories stay in
 * spawnedAccessories, whose order sets their z offsets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class AccessoryGroup
{
	public string[] accessories;
	public GameObject spawnGameObject;
	public GameObject currentGameObject;

	private int accessoryIndex;

	/// <summary>
	/// Returns the name at the current index, then advances the index and wraps it to zero past the
	/// end, so three names come out as 0, 1, 2, 0 and so on. An empty array throws on the first
	/// call.
	/// </summary>
	public string currentAccessoryName() {

		string accessoryString = accessories[accessoryIndex];

		accessoryIndex ++;

		if (accessoryIndex >= accessories.Length) {
			accessoryIndex = 0;
		}

		return accessoryString;
	}

}

public class Accessories : MonoBehaviour {

	/// <summary>
	/// Groups set up in the editor. OnEnable gives each one a waiting accessory.
	/// </summary>
	public List <AccessoryGroup> accessoryGroups = new List <AccessoryGroup>();
	/// <summary>
	/// Accessories in play, oldest first. Their order sets z offsets in UpdateZPositions, and the
	/// oldest is destroyed once more than 50 are held.
	/// </summary>
	public ArrayList spawnedAccessories = new ArrayList();

	private GameObject activeAccessory;
	private float initialDistance;
	private float initialScale;
	private Quaternion previousAngle;

	private Vector3 positionOffset;

	/// <summary>
	/// FingerGestures indices of the dragging finger and the pinching finger; -1 means no finger.
	/// </summary>
	private int firstFinger;
	private int secondFinger;

	/// <summary>
	/// scale is the size before compensation and boost. boostScale is an extra growth factor
	/// applied while a freshly taken item lifts off.
	/// </summary>
	private float scale = 1;
	private float boostScale = 1;

	/// <summary>
	/// Reset to 0 at each pickup and raised in Update up to about 60. It lifts the item on screen
	/// and gates the rotation reset, the boost and didLeaveTable.
	/// </summary>
	private float offsetY;

	private bool shouldRotate;
	private bool shouldScaleInitial;


	public bool isDraggingAccessory;

	// Use this for initialization
	void OnEnable ()
	{
		// OnDisable removes these same handlers, so each enable subscribes exactly once.
		FingerGestures.OnFingerUp += onTouchUp;
		FingerGestures.OnFingerDown += onTouchBegan;
		FingerGestures.OnFingerMove += onTouchMoved;

		firstFinger = -1;
		secondFinger = -1;

		foreach (AccessoryGroup agroup in accessoryGroups) {
			addNewAccessoryInGroup( agroup );
		}
	}

	/// <summary>
	/// Returns at once if the group already has a waiting accessory, so repeated calls never stack
	/// instances. Otherwise it instantiates the group's next prefab, parents it under
	/// spawnGameObject one unit below that origin, and starts it at the holder's minAccessoryScale.
	/// It then adds Hat or Accessory according to isHat. The prefab must carry an AccessoryHolder.
	/// </summary>
	private void addNewAccessoryInGroup( AccessoryGroup agroup ) {

		if (agroup.currentGameObject != null) {
			return;
		}

		// instantiate a new accessory from the "Accessories/(name)" prefab
		GameObject accessory = (GameObject)Instantiate( Resources.Load( "Accessories/" + agroup.currentAccessoryName() ));
		
		// assign it to the parent
		accessory.transform.parent = agroup.spawnGameObject.transform;
			
		// position it back in the table
		accessory.transform.localPosition = new Vector3( 0, -1, 0);
		
		// add an animation to it
		accessory.AddComponent<SpawnAnimation>();
		
		AccessoryHolder holder = accessory.GetComponent<AccessoryHolder>();
		// set the scales
		accessory.transform.localScale = holder.minAccessoryScale * Vector3.one;
		
		// set it as the new active
		agroup.currentGameObject = accessory;
		
		// add the accessory class
		if (holder.isHat) {
			accessory.AddComponent<Hat>();
		} else {
			accessory.AddComponent<Accessory>();
		}
		
		// set it's parent group
		accessory.GetComponent<Accessory>().parentGroup = this;
		accessory.GetComponent<Accessory>().isGlasses = holder.isGlasses;

		accessory.GetComponent<Accessory>().accessoryGroup = agroup;
	}

	void OnDisable()
	{
		FingerGestures.OnFingerUp -= onTouchUp;
		FingerGestures.OnFingerDown -= onTouchBegan;
		FingerGestures.OnFingerMove -= onTouchMoved;
	}
	
	/// <summary>
	/// Moves the item with the first finger. While both fingers are down it also pinches, but only
	/// after the item has left the table.
	/// </summary>
	void onTouchMoved (int fingerIndex, Vector2 fingerPos)
	{

		if (activeAccessory == null) {
			return;
		}
	
		if (fingerIndex == firstFinger) {
			UpdateActiveAccessoryPosition();
		}

		if (firstFinger > -1 && secondFinger > -1) {

			// if any of the accessories is null simply continue
			if (activeAccessory == null) {
				return;
			}

			Accessory thisAccessory = activeAccessory.GetComponent<Accessory>();
			if (thisAccessory == null || (thisAccessory != null && thisAccessory.didLeaveTable==false)) {
				return;
			}

			float newDistance = fingerDistances();

			// Scale follows the ratio of finger spread to the spread at the second touch. With
			// initialScale 1, initialDistance 100 and a current spread of 150, scale becomes 1.5
			// before clamping.
			scale = initialScale * newDistance / initialDistance;

			scaleActiveAccessory();

			float z = activeAccessory.transform.rotation.eulerAngles.z;
			float rotation = fingerAngle().eulerAngles.z - previousAngle.eulerAngles.z;

			// Wraps the angle change into -180..180 so crossing 0/360 doesn't spin the item: 350
			// becomes -10, and the 2.5 multiplier then turns it into -25 degrees.
			if (rotation > 180){
				rotation -= 360;
			} else if (rotation < -180){
				rotation += 360;
			}            

			z += rotation * 2.5f;

	        activeAccessory.transform.rotation = Quaternion.Euler(new Vector3( 0, 0, z ));

			//Store angle of Fingers
			previousAngle = fingerAngle();
		}
	}


	/// <summary>
	/// Only lifting the drag finger ends the drag. Lifting the second finger just ends the pinch.
	/// </summary>
	void onTouchUp (int fingerIndex, Vector2 fingerPos,float  timeHeldDown)
	{



		if (fingerIndex == firstFinger) {



			// Both slots are cleared before the null check, so the gesture ends even when no
			// accessory is active.
			firstFinger = -1;
			secondFinger = -1;

			if (activeAccessory == null) {
				return;
			}

			// Taken out here and added back only if a drop succeeds, so destroyed items leave the
			// list.
			spawnedAccessories.Remove(activeAccessory);

			Accessory curAccessory = activeAccessory.GetComponent<Accessory>();
			AccessoryGroup parent = curAccessory.accessoryGroup;

			CharacterHolder c = GameObject.Find("SetupScene").GetComponent<CharacterHolder>();

			// A hold under 0.2 seconds counts as a tap and discards the item. Hats must be
			// accepted by DropHat. Other items try DropAccessory first and then DropHat, and are
			// destroyed if neither accepts them.
			if (timeHeldDown < 0.2f) {
				curAccessory.DestroyAccessory();
			} else if (curAccessory.isHat ) {
			
				if (c.DropHat(activeAccessory)) {
					spawnedAccessories.Add(activeAccessory);
					playDropForAccessory(activeAccessory);

				} else {
					activeAccessory = null;
					curAccessory.DestroyAccessory();
				}
			}
			else if (c.DropAccessory( activeAccessory ) || c.DropHat( activeAccessory )) {
				playDropForAccessory(activeAccessory);
				spawnedAccessories.Add(activeAccessory);
			} else {
				activeAccessory = null;
				curAccessory.DestroyAccessory();
			}

			// Refills the group the item came from. This does nothing when a placed item was
			// re-grabbed, because that group still has its waiting one.
			addNewAccessoryInGroup( parent );

			// Caps the list at 50 by destroying the oldest entry once a 51st arrives.
			if (spawnedAccessories.Count > 50) {
				// remove first one
				GameObject removedObject = (GameObject)spawnedAccessories[0];

				Accessory theAccessory = removedObject.GetComponent<Accessory>();
				spawnedAccessories.Remove(removedObject);

				theAccessory.DestroyAccessory();
			}



			activeAccessory = null;
			positionOffset = Vector3.zero;

			// update all z positions
			UpdateZPositions();

			isDraggingAccessory = false;


		}  else if (fingerIndex == secondFinger) {
			secondFinger = -1;
		}
	}
	
	/// <summary>
	/// A first touch picks an accessory, and a second touch during a drag starts a pinch. Any
	/// further fingers are ignored.
	/// </summary>
	void onTouchBegan (int fingerIndex, Vector2 fingerPos)
	{


		if (firstFinger < 0) {
			Ray ray = Camera.main.ScreenPointToRay(fingerPos);
			RaycastHit hit;
			// Casts only against layers 9 and 11 within 100 units. A hit tagged ToolsTable starts
			// nothing.
			int tableCorrectionMask = (1 << 9) + (1 << 11);

			if (Physics.Raycast(ray,out hit,100,tableCorrectionMask)) {
	
                                                      	if (hit.collider.gameObject.tag == "ToolsTable") {
                                                      		return;
                                                      	}
                                                      	
				// Waiting accessories are checked first. Taking one clears the group's slot, turns
				// on the upright rotation and the boost, and removes its spawn animation.
				foreach (AccessoryGroup agroup in accessoryGroups) {
					GameObject accessory = agroup.currentGameObject;

					if (accessory.collider == hit.collider) {

						// make it active
						activeAccessory = accessory;
						spawnedAccessories.Add(activeAccessory);

                        agroup.currentGameObject = null;
						
						// if it has it, shift it rotation
						shouldRotate = true;

						// make the boost default
						boostScale = 1;
						shouldScaleInitial = true;
						
						// remove spawn animation if it has it
						SpawnAnimation sanim = activeAccessory.GetComponent<SpawnAnimation>();
						
						if (sanim != null) {
							Destroy( sanim );
						}
						
						break;
					}
				}


				// Otherwise a placed accessory is picked up again. It stops following the
				// character, is unparented and moved in front, and keeps its rotation and size
				// with no boost.
				if( activeAccessory == null) {
					
					// check for spawned accessories
					foreach (GameObject accessory in spawnedAccessories) {
						if (accessory.collider == hit.collider) {
							
							// remove from accessory array
							spawnedAccessories.Remove(accessory);
							
							// make it active
							activeAccessory = accessory;

							Accessory accComp = activeAccessory.GetComponent<Accessory>();
							accComp.StopFollowingHair(true);
							
							// don't rotate
							shouldRotate = false;
							
							// nowz
						    Vector3 temppos = activeAccessory.transform.position;
						    // GetZposition puts the item just past every listed accessory.
						    temppos.z = GetZposition();
                            activeAccessory.transform.position = temppos;
                            
							// remove parent
							activeAccessory.transform.parent = null;
							
							shouldScaleInitial = false;
							
							// make boost scale again
							boostScale = 1; 
							
							break;
						}
					}
				}
						
						
				// With an item chosen, this finger becomes the drag finger. initialScale stays 1
				// until a second finger sets the real pinch baseline.
				if (activeAccessory != null) {

					// we got it, let's save the finger as the key
					firstFinger = fingerIndex;

					Vector3 mousePos =  new Vector3( fingerPos.x, fingerPos.y, activeAccessory.transform.position.z );
					Vector3 objPos = Camera.main.ScreenToWorldPoint(mousePos);					
					positionOffset = activeAccessory.transform.position - objPos;

					scale = activeAccessory.transform.localScale.x;

					initialScale = 1;

                   
					AccessoryHolder holder = activeAccessory.GetComponent<AccessoryHolder>();

					// Copies the holder's limits onto Accessory so that scaleActiveAccessory can
					// clamp against them.
					activeAccessory.GetComponent<Accessory>().initialScale = activeAccessory.transform.localScale;
					activeAccessory.GetComponent<Accessory>().maxAccessoryScale = holder.maxAccessoryScale;
					activeAccessory.GetComponent<Accessory>().minAccessoryScale = holder.minAccessoryScale;

					// Resetting offsetY restarts the lift sequence that Update drives.
					offsetY = 0;


					// Replaces the screen-projected offset computed just above with the offset
					// from the raycast hit, keeping x and y only, so the grab point stays under
					// the finger.
					positionOffset = activeAccessory.transform.position - hit.point;
					positionOffset.z = 0;

					// make a sound to show the pickup
					playPickupForAccessory(activeAccessory);

					isDraggingAccessory = true;
					
				} else {
					Debug.Log ("was null");
				}

				UpdateZPositions();

			}
			
			
			
			
		} else if (secondFinger < 0) {
			
			
			// If the second finger lands on the ToolsTable, the drag ends as a release with zero
			// hold time. That is under 0.2 seconds, so the active accessory is destroyed.
			Ray ray = Camera.main.ScreenPointToRay(new Vector3(fingerPos.x,fingerPos.y,0));
			RaycastHit hit;
			if (Physics.Raycast(ray,out hit)) {
				if (hit.collider.tag == "ToolsTable") {
					onTouchUp(firstFinger, Vector3.zero,0);
					return;
				}
			}

			// save the second finger as well
			secondFinger = fingerIndex;
			
			// and calculate the scales and angles as well, but only once
			initialDistance = fingerDistances();
			previousAngle = fingerAngle();
			
			
			// Folds the current boost into scale, takes the present size as the pinch baseline and
			// stops the boost.
			if (activeAccessory != null) {
				scale = scale * boostScale;
				
				initialScale = activeAccessory.transform.localScale.x;
				
				shouldScaleInitial = false;
				boostScale = 1;
			}
			
		}
	}




	Vector3 startPositionForAccessory(GameObject accessory ) {
		Accessory droppedAccessory = accessory.GetComponent<Accessory>();
		return droppedAccessory.startPosition;

	}

	/// <summary>
	/// Grows the item as activeAccessory moves toward the camera from this accessory's start z. A
	/// start z of 1.0 and a current z of 0.3 give 2 × 0.7 = 1.4, and anything below 1 is raised to
	/// 1.
	/// </summary>
	float scaleCompensationForAccessory(GameObject accessory ) {

		Vector3 startPosition = startPositionForAccessory(accessory);

		
		float scaleCompensation = 2*(startPosition.z - activeAccessory.transform.position.z);
		
		if (scaleCompensation < 1) {
			scaleCompensation = 1;
		}
		
		return scaleCompensation;
		
	}


	/// <summary>
	/// Screen distance between the two tracked fingers, or 1 when either finger is gone.
	/// </summary>
	float fingerDistances()
	{
		FingerGestures.Finger finger1 = FingerGestures.GetFinger(firstFinger);
		FingerGestures.Finger finger2 = FingerGestures.GetFinger(secondFinger);
		
		// Check if both fingers are still there
		if( finger1 == null || finger2 == null )
		{
			Debug.Log( "Finger was null - Distances!" );
			return 1;
		}
		
		return Vector2.Distance( finger1.Position, finger2.Position );
	}
	
	/// <summary>
	/// Angle in degrees of the line from the second finger to the first, negated and returned as a
	/// z rotation. Returns identity when a finger is missing.
	/// </summary>
	Quaternion fingerAngle()
	{
			FingerGestures.Finger finger1 = FingerGestures.GetFinger(firstFinger);
			FingerGestures.Finger finger2 = FingerGestures.GetFinger(secondFinger);
			
			// Check if both fingers are still there
			if( finger1 == null || finger2 == null ) {
				Debug.Log( "Finger was null!" );
				return Quaternion.Euler(Vector3.zero);
			}
			
			// Atan2 returns the angle in radians of the line between the two fingers
	       float angle =  Mathf.Atan2(finger1.Position.y -finger2.Position.y,finger1.Position.x - finger2.Position.x) * 180 / 3.1415f;

			return Quaternion.Euler(new Vector3(	0, 0, -angle));
	}

	/// <summary>
	/// Sets z offsets by list order: 0.1 for the first entry and 0.0001 more for each one after it.
	/// </summary>
	private void UpdateZPositions() {
		float Z = 0.1f;
		foreach (GameObject obj in spawnedAccessories) {
			Accessory accComp = obj.GetComponent<Accessory>();
			accComp.zOffset = Z;
			Z += 0.0001f;
		}
	}

	/// <summary>
	/// The z just past the listed items. With 3 listed it is 0.1 + 4 × 0.0001 = 0.1004.
	/// </summary>
	private float GetZposition() {
		return 0.1f + (spawnedAccessories.Count+1) * 0.0001f;
	}

	/// <summary>
	/// Called from both Update and onTouchMoved, so the item follows the finger every frame.
	/// </summary>
	private void UpdateActiveAccessoryPosition () {

		if (activeAccessory == null) {
			return;	
		}
		FingerGestures.Finger finger = FingerGestures.GetFinger(firstFinger);
		
		// Check if the finger is still there
		if( finger == null )
		{
			Debug.Log ("Finger was null! moved");

			return;
		}	

		
		Vector2 pos1 = finger.Position;


		Accessory curAccessory = activeAccessory.GetComponent<Accessory>();

		float zOffset = activeAccessory.transform.position.z;

		// Once offsetY passes 50, z eases 8% per call toward the front position. A freshly taken
		// item also turns toward upright by up to 8 degrees per call until its quaternion z is
		// nearly 0.
		if (offsetY > 50) {
			zOffset = GetZposition() * 0.08f + zOffset*0.92f;    

			if (shouldRotate) {
				
		       
		        Quaternion originalRot = activeAccessory.transform.rotation;
				Quaternion newRot = Quaternion.Euler( Vector3.zero );
		        activeAccessory.transform.rotation = Quaternion.RotateTowards(originalRot, newRot, 8);
				if (Mathf.Abs(activeAccessory.transform.rotation.z) < 0.001f) {
					shouldRotate = false;
				}
			}
		}

		// At an offsetY of 60 the item counts as having left the table, which allows pinching.
		if (curAccessory.didLeaveTable == false && offsetY >=  60)
			curAccessory.didLeaveTable = true;

		// Projects the finger at a depth of camera z minus the item's z, lifts it by offsetY/300
		// world units (0.2 at the cap of 60), then adds the grab offset.
		float dist = Camera.main.transform.position.z - zOffset;
		Vector3 mousePos =  new Vector3( pos1.x, pos1.y, dist );
		Vector3 objPos =   Camera.main.ScreenToWorldPoint(mousePos);
		objPos.y += offsetY / 300;

		activeAccessory.transform.position = objPos + this.positionOffset;
		scaleActiveAccessory();
	}

	/// <summary>
	/// The final size is scale × compensation × boost, clamped to the item's limits. Compensation
	/// is forced to 1 when shouldRotate is off.
	/// </summary>
	private void scaleActiveAccessory()
	{
		Accessory curAccessory = activeAccessory.GetComponent<Accessory>();
		float scaleCompensation = scaleCompensationForAccessory(activeAccessory);

		// if we dont rotate the item, 
		// we dont want to scale it by the scaling x scalecompensation

		if (!shouldRotate) {
			scaleCompensation = 1;
		}

		float newScale = scaleCompensation * scale ;

		newScale *= boostScale;
		
		// clamp the scale
		if (newScale > curAccessory.maxAccessoryScale) {
			newScale = curAccessory.maxAccessoryScale;
		}
		else if (newScale <  curAccessory.minAccessoryScale ) {
			newScale = curAccessory.minAccessoryScale;
		}
		
		// clamping could mess up our relative scale
		// update it 
		scale = newScale /boostScale;
		
		// apply
		Vector3 newVector = new Vector3( newScale, newScale, 1 );
		activeAccessory.transform.localScale = newVector;
	}
	
	// a random clip gives the sound variation
	void playPickupForAccessory(GameObject accessory ) {
		// Random.Range with ints excludes the upper bound, so clip 1, 2 or 3 plays.
		int randomOffset = Random.Range(1 , 4);
		SoundManager.SharedInstance.PlaySoundClip("Sounds/accessories/deco_take_" + randomOffset); 
	}
	
	void playDropForAccessory(GameObject accessory ) {
		int randomOffset = Random.Range(1 , 4);
		
		SoundManager.SharedInstance.PlaySoundClip("Sounds/accessories/deco_drop_" + randomOffset); 

	}

	
	// Update is called once per frame
	void Update ()
	{
		// offsetY rises by 400 per second and reaches 60 about 0.15 seconds after a pickup.
		if (offsetY < 60) {
			offsetY += Time.deltaTime * 400;
		}

		// While a fresh waiting item lifts past 50, the boost grows by 10 per second until it
		// reaches about 2.
		if( offsetY >= 50 && shouldScaleInitial && boostScale < 2 ){
			boostScale  += Time.deltaTime * 10;
		}

		UpdateActiveAccessoryPosition();
		UpdateZPositions();
	}
}
