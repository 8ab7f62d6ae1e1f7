/*
 * Makes an object follow a point on a hair strand, or sit on a target, and animates its removal.
 * InstallInHair picks the strand point nearest the accessory and stores that point's index, an
 * offset from it and an angle difference. Each LateUpdate then rebuilds position and rotation from
 * the strand's current points. InstallInTarget instead parents the object to a target, and
 * LateUpdate then only eases its depth toward zOffset. DestroyAccessory removes it from
 * parentGroup, destroys child accessories first, then tweens the object down, and iTween calls
 * RemoveMe to free its materials and the object.
 */
using UnityEngine;

public class Accessory : MonoBehaviour {

	private Hair hairObjectToFollow;
	/// <summary>
	/// True while the accessory follows a hair strand; LateUpdate checks isInstalled first, so both
	/// flags decide which update runs.
	/// </summary>
	private bool didSnap;
	public bool didLeaveTable;
	public bool isSpawnedAccessory;
	public Vector3 startPosition;
	/// <summary>
	/// Strand angle minus the accessory's z rotation at install, subtracted every frame so the tilt
	/// it had relative to the strand is kept.
	/// </summary>
	float initialAngle;
	public float zOffset;
	
	private bool belongsToBackHair;
	
	public bool isHat;
	public bool isGlasses;
	public GameObject parentAccessory;
	
	public Vector3 initialScale;
	/// <summary>
	/// Offset in hair-local space from the chosen strand point, with z zeroed so depth comes only
	/// from zOffset.
	/// </summary>
	Vector3 positionOffset;
	public float maxAccessoryScale;
	public float minAccessoryScale;
	/// <summary>
	/// Index into the strand's points; hairRotation also reads pointIndex-1, so it must stay at
	/// least 1.
	/// </summary>
	public int pointIndex = 5;
	
	public Accessories parentGroup;
	public bool isInstalled;

	public AccessoryGroup accessoryGroup;


	void Start()
	{
		startPosition = this.gameObject.transform.position;
	}
	public virtual void InstallInHair(Hair h)
	{
		this.gameObject.transform.parent = h.transform;
		if(!h.accessories.Contains(this))
		{
			h.accessories.Add(this);
		}
		
		// Only points closer than 1.0 local units can win; if none does, the index stays 1 and is
		// then raised to 2.
		float closestDist = 1.0f;
		int closestPointIndex = 1;
		
		Vector2 accessoryPosition =  h.transform.InverseTransformPoint(gameObject.transform.position);
		
		for(int i=0; i<h.customLineRenderer.vertexCount; i++)
		{
			
			float dist = Vector2.Distance(h.customLineRenderer.m_Points[i].position,accessoryPosition);
			
			if(dist < closestDist)
			{
				closestDist = dist;
				closestPointIndex = i;
			}
		}
		
		// Keeps pointIndex-1 at 1 or more for hairRotation; for example, a nearest point of 0
		// becomes 2.
		if(closestPointIndex < 2)
		{
			closestPointIndex = 2;
		}
		
		Vector3 localPoint = h.transform.InverseTransformPoint(gameObject.transform.position);
		positionOffset = localPoint - h.customLineRenderer.m_Points[closestPointIndex].position;
		positionOffset.z = 0;
		pointIndex = closestPointIndex;
		
		hairObjectToFollow = h;
		float zRot = gameObject.transform.rotation.eulerAngles.z;
		// hairObjectToFollow and pointIndex are set above because hairRotation reads them.
		// Example: strand angle 100 and z rotation 30 give 70, so updateAccessory sets 100-70=30
		// until the strand turns.
		initialAngle =  (hairRotation()-zRot);
		belongsToBackHair = h.isBackHair;
		didSnap = true;
		// Leaves isInstalled false so LateUpdate takes the didSnap branch and follows the strand.
		isInstalled = false;
	}
	public void InstallInTarget(GameObject target)
	{
		this.gameObject.transform.parent = target.transform;
		isInstalled = true;
		didSnap = false;
		// Glasses are reparented to the object named "face" instead of the given target.
		if(isGlasses)
		{
			GameObject hairOrigin = GameObject.Find("face");
			this.gameObject.transform.parent = hairOrigin.transform;
		}
	}
	
	public void StopFollowingHair(bool removeFromArray)
	{
		if(removeFromArray)
		{
			// hairObjectToFollow is null when the accessory was never installed in hair.
			if(hairObjectToFollow != null && hairObjectToFollow.accessories.Contains(this))
			{
				hairObjectToFollow.accessories.Remove(this);
			}
		}
		didSnap = false;
		isInstalled = false;
		hairObjectToFollow = null;
	}
	
	public void DestroyAccessory()
	{
		// Unity's overloaded equality makes this true for a component that has already been
		// destroyed.
		if(this == null)
		{
			Debug.Log("was NULL!");
			return;
		}
		if(parentGroup.spawnedAccessories.Contains(this.gameObject))
		{
			parentGroup.spawnedAccessories.Remove(this.gameObject);
		}
		
		
		// Child accessories are destroyed first, so each one leaves parentGroup's list and runs
		// its own falling tween.
		for(int i=0; i<transform.childCount; i++)
		{
			Transform childTransform = transform.GetChild(i);
			Accessory childAccessory = childTransform.GetComponent<Accessory>();
			
			childAccessory.DestroyAccessory();
		}
		// Two-point path: the start is raised by up to 0.01 and both points are shifted by the
		// same x offset in [-0.05, 0.05). The end point is 2.8 lower, and only the start's z is
		// capped at 0.45. Example: (1, 2, 0.6) with offsets 0.005 and 0.02 gives (1.02, 2.005,
		// 0.45) to (1.02, -0.8, 0.6).
		Vector3[] pathArray = new Vector3[2];
		pathArray[0] = this.gameObject.transform.position;
		pathArray[1] = this.gameObject.transform.position;
		float randomOffset = Random.value*0.01f;
		float randomX = Random.value*0.1f-0.05f;
		
		pathArray[0].y +=randomOffset;
		pathArray[0].x = pathArray[1].x = pathArray[0].x+randomX;
		pathArray[1].y -=2.8f;
		
		if(pathArray[0].z > 0.45f)
		{
			pathArray[0].z = 0.45f;
		}
		
		// After 0.8 s iTween calls RemoveMe on this object.
		iTween.MoveTo(gameObject, iTween.Hash("path", pathArray, "time", 0.8f, "name", "MoveHair"
		, "oncomplete", "RemoveMe", "oncompletetarget", this.gameObject, "easetype", "easeOutQuad") );
		iTween.RotateBy(this.gameObject, iTween.Hash("amount", new Vector3(0,0,Random.value-0.5f),"time",1f, "easetype", "easeInQuad"));
		
		didSnap = false;
	}
	
	/// <summary>
	/// Destroys the instanced and shared materials, then the holder, mesh filter and renderer, and
	/// then the object at once.
	/// </summary>
	void RemoveMe()
	{
		MeshRenderer mr = this.gameObject.GetComponent<MeshRenderer>();
		for(int i=0; i<mr.materials.Length; i++)
		{
			Destroy(mr.materials[i]);
		}
		
		for(int i=0; i<mr.sharedMaterials.Length; i++)
		{
			Destroy(mr.sharedMaterials[i]);
		}
		
		Destroy(mr.material);
		Destroy(mr.sharedMaterial);
		
		
		Destroy(gameObject.GetComponent<AccessoryHolder>());
		Destroy(gameObject.GetComponent<MeshFilter>());
		Destroy(gameObject.GetComponent<MeshRenderer>());
		
		DestroyImmediate(gameObject);
	}
	
	void LateUpdate()
	{
		if(isInstalled)
		{
			updateHat();
		}
		else if(didSnap)
		{
			updateAccessory();
		}
	}
	
	void updateAccessory()
	{
		// Strand point plus the stored offset, converted to world space; z is then replaced by
		// zOffset.
		Vector3 hairPosition = hairObjectToFollow.customLineRenderer.transform.TransformPoint(hairObjectToFollow.customLineRenderer.m_Points[pointIndex].position+positionOffset);
		hairPosition.z = zOffset;
		// Back-hair accessories sit 0.12 further back.
		if(belongsToBackHair)
		{
			hairPosition.z -= 0.12f;
		}
		gameObject.transform.position = hairPosition;
		gameObject.transform.rotation = Quaternion.Euler(0,0,hairRotation()-initialAngle);
	}
	
	void updateHat()
	{
		Vector3 startPos = gameObject.transform.position;
		Vector3 slerpPos = gameObject.transform.position;
		slerpPos.z = zOffset;
		// Lerp clamps its factor to 1, so at 60 fps (factor about 0.167) about a sixth of the
		// remaining depth is closed each frame, and below 10 fps the object jumps straight to
		// zOffset.
		slerpPos = Vector3.Lerp(startPos,slerpPos,10*Time.deltaTime);
		
		gameObject.transform.position = slerpPos;
		
	}
	
	/// <summary>
	/// Angle in degrees of the world-space vector from point pointIndex to point pointIndex-1. For
	/// example, a previous point straight above gives 90.
	/// </summary>
	float hairRotation()
	{
		Vector3 secondToLastPoint = hairObjectToFollow.customLineRenderer.transform.TransformPoint( hairObjectToFollow.customLineRenderer.m_Points[pointIndex-1].position );
		Vector3 lastPoint = hairObjectToFollow.customLineRenderer.transform.TransformPoint( hairObjectToFollow.customLineRenderer.m_Points[pointIndex].position );
		
		return Mathf.Atan2(secondToLastPoint.y-lastPoint.y, secondToLastPoint.x-lastPoint.x)*180/3.1415f;
	}
}
