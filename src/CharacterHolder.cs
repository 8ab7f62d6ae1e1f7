/*
 * Connects the character to the hair simulation and the tools. Start builds a tool table indexed
 * by the active-tool enum and attaches the animation component. SetupHair turns tagged child
 * objects into Hair components and merges their meshes into one skinned mesh. Every hair then
 * writes into shared vertex, uv and color arrays at its own offset. HandleInput hands pointer
 * movement to the active tool and pushes the arrays back to the mesh. Update relaxes the hairs for
 * a counted number of frames and triggers random particles. The drop methods place accessories on
 * the nearest hair or on face, hat or neck colliders.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class CharacterHolder : MonoBehaviour {
	
	public bool ignoreAll;
	
	public GameObject character;
	public GameObject headCollider;
	
	public ToolSounds toolSounds;
	
	public CharacterAnimation characterAnimation;
	
	public Hair[] hairs;
	
	public bool canTouchBeard;
	public int hairCount;
	
	public Material mat;
	
	public ToolImplementation[] toolImplementations;
	
	/// <summary>
	/// Frames of relaxation still to run after input stops; Update decrements it once per frame
	/// while the button is up.
	/// </summary>
	public int hairUpdates;
	
	/// <summary>
	/// Null between drags; the first HandleInput call of a drag only records the position.
	/// </summary>
	private Point lastMousePosition;
	private List<Hair> hairShafts = new List<Hair>();
	private ArrayList interactiveTools = new ArrayList();
	private int beardCount;
	private float characterPosX;
	private SkinnedMeshRenderer mr;
	
	/// <summary>
	/// Shared buffers of the merged mesh. Each hair's renderer writes into them directly, and they
	/// are pushed back to the mesh after changes.
	/// </summary>
	private Color32[] colors;
	private Vector3[] vertices;
	private Vector2[] uv;
	
	private float dt;
	
	void Start () {
		if(ignoreAll) {return;}
		
		SharedGameState.Instance.changedActiveTool += didChangeTool;
		
		// The array has 15 slots indexed by the tool enum value. Slot 0 is not filled, and the
		// loop below initializes slots 1 to 14, so each of those must be assigned here.
		toolImplementations = new ToolImplementation[15];
		toolImplementations[(int) ActiveTool.kToolComb] = new ToolComb();
		toolImplementations[(int) ActiveTool.kToolScissors] = new ToolCut();
		toolImplementations[(int) ActiveTool.kToolCurler] = new ToolCurl();
		toolImplementations[(int) ActiveTool.kToolStraightener] = new ToolStraighten();
		toolImplementations[(int) ActiveTool.kToolFrizzer] = new ToolFrizz();
		toolImplementations[(int) ActiveTool.kToolBlowDryer] = new ToolBlowdry();
		toolImplementations[(int) ActiveTool.kToolShampoo] = new ToolShampoo();
		toolImplementations[(int) ActiveTool.kToolGrower] = new ToolGrow();
		toolImplementations[(int) ActiveTool.kToolShaver] = new ToolShave();
		toolImplementations[(int) ActiveTool.kToolCamera] = new ToolCamera();
		toolImplementations[(int) ActiveTool.kToolTowel] = new ToolTowel();
		toolImplementations[(int) ActiveTool.kToolMakeup] = new ToolPaint();
		toolImplementations[(int) ActiveTool.kToolShower] = new ToolShower();
		toolImplementations[(int) ActiveTool.kToolRazor] = new ToolRazor();
		
		
		for(int i = 1; i < 15; i++) {
			toolImplementations[i].Initialize();
			toolImplementations[i].myHairDye = this;
		}
		
		GameObject[] iTools = GameObject.FindGameObjectsWithTag("InteractiveTools");
		interactiveTools.AddRange(iTools);
		
		headCollider = GameObject.Find("HeadCollider");
		
		// The animation component is added before it is fetched below; its Awake runs during
		// AddComponent.
		character.AddComponent("CharacterAnimation");
		
		GameObject sounds = GameObject.Find("Sounds");
		toolSounds = sounds.GetComponent("ToolSounds") as ToolSounds;
		
		characterAnimation = character.GetComponent("CharacterAnimation") as CharacterAnimation;
	}
	
	void OnDisable() {
		SharedGameState.Instance.changedActiveTool -= didChangeTool;
	}
	
	void OnDestroy() {
		vertices=null;
		uv=null;
		colors=null;
		Destroy(mr);
	}
	
	private void AddHairsWithTag(string transformTag, float maxLength, bool isBeard, bool isMustache) {
		ArrayList children = new ArrayList();
		GameObjectUtils.findChildrenWithTag(transformTag, character, children);
		
		foreach(GameObject child in children) {
			HairInfo info = child.GetComponent<HairInfo>();
			// Each gradient color is forced fully opaque, whatever alpha is set on the HairInfo.
			Color32 roots = info.rootColor;
			Color32 firstHalf = info.baseColor;
			Color32 secondHalf = info.centerColor1;
			Color32 secondHalf2 = info.centerColor2;
			Color32 tips = info.tipColor;
			roots.a = firstHalf.a = secondHalf.a = secondHalf2.a = tips.a = 255;
			
			// The child's x scale serves as a length variance for the hair and is then reset to 1
			// so the scale does not distort the generated mesh.
			Vector3 scale = child.transform.localScale;
			float variance = scale.x;
			
			Hair hair = (Hair) child.AddComponent("Hair");
			hair.InstallInTarget(child, maxLength, variance * 1.3f, firstHalf, tips, secondHalf, secondHalf2, roots, info.hairVariance, isBeard, isMustache);


			hair.isBackHair = info.isBackHair;
			
			hairShafts.Add(hair);
			child.transform.localScale = new Vector3(1,1,1);
		}
	}
	
	public void SetupHair() {
		AddHairsWithTag("Hair1", 1.3f, false, false);
		AddHairsWithTag("Beard1", 1f, true, false);
		AddHairsWithTag("Mustache", 0.5f, true, true);
		
		MeshMerger mm = (MeshMerger) gameObject.AddComponent("MeshMerger");
		int count = 0;
		
		// Meshes are merged in hairShafts order, and the offset loop below walks the same list in
		// the same order, so offsets match the merged vertex layout.
		mm.meshFilters = new MeshFilter[hairShafts.Count];
		
		//find the meshfilters, install them in the mergeMesh script, then de-activate the hairs
		foreach(Hair h in hairShafts) {
			mm.meshFilters[count] = h.customLineRenderer.GetComponent<MeshFilter>();
			h.enabled = false;
			count++;
		}
		mm.create();
		mr = gameObject.GetComponent<SkinnedMeshRenderer>();
		
		count = 0;
		int finalIndex = 0;
		hairCount = hairShafts.Count;
		hairs = new Hair[hairCount];
		
		vertices = mr.sharedMesh.vertices;
		uv = mr.sharedMesh.uv;
		colors = mr.sharedMesh.colors32;
		
		
		foreach(Hair h in hairShafts) {
			h.customLineRenderer.m_Mesh = null;
			h.customLineRenderer.m_Mesh = mr.sharedMesh;
				
			h.customLineRenderer.indexOffset = count;
			h.customLineRenderer.vertices = vertices;
			h.customLineRenderer.colors = colors;
			h.customLineRenderer.uv = uv;
			
			// Each hair occupies two vertices per point. For example, with 10 points per hair,
			// hair 0 starts at 0, hair 1 at 20 and hair 2 at 40.
			count+=SharedGameState.Instance.numberOfPointsPerHair * 2;
			hairs[finalIndex++] = h;
			
			//delete mesh renderer so they don't draw
			MeshFilter filter = h.gameObject.GetComponent<MeshFilter>();
			MeshRenderer renderer =  h.gameObject.GetComponent<MeshRenderer>();
			Destroy(renderer);
			Destroy(filter);
		}
		
		//Disable old hairs
		DeactivateChildrenOfName(character, "HeadHairGroup");
		
	
		// Initial positions are computed into the shared arrays, which are then written to the
		// mesh once.
		for(int i = 0; i < hairCount; i++) {
			hairs[i].UpdatePositions();
			hairs[i].customLineRenderer.setCurlFrame(0);
			hairs[i].InitialCalculations();
		}
		hairShafts = null;
		mr.sharedMesh.vertices = vertices;
		mr.sharedMesh.uv  = uv;
		mr.sharedMesh.colors32 = colors;
		
		Destroy(mm);
	}
	
	public void ReloadData() {
		mr.sharedMesh.vertices = vertices;
		mr.sharedMesh.uv  = uv;
		mr.sharedMesh.colors32 = colors;
	}
	
	public void touchUp() {
		canTouchBeard = false;
		for(int i = 0; i < hairCount; i++) {
			hairs[i].wasGrabbedLastFrame = false;
		}
		
		
		foreach(GameObject i in interactiveTools) {
			InteractiveTool t = (InteractiveTool) i.GetComponent("InteractiveTool");
			t.setInactive();
		}
		
		// Only values above the no-tool value index the table.
		if(SharedGameState.Instance.activeTool > ActiveTool.kNoTool) {
			toolImplementations[(int) SharedGameState.Instance.activeTool].SetActive(false);
		}
		toolSounds.StopAllSounds();
	}
	
	private void didChangeTool(ActiveTool oldTool) {
		if(oldTool > ActiveTool.kNoTool) {
			toolImplementations[(int) oldTool].SetActive(false);
		}
	}
	
	
	void Update() {
		if(ignoreAll) {return;}

		// Each frame, a random hair updates its wet particle with 20% chance and plays a shampoo
		// particle with 10% chance.
		if(Random.value > 0.8) {
			int hair = Random.Range(0, hairCount);
			hairs[hair].UpdateWetParticle();
		}
		
		if(Random.value > 0.9) {
			int hair = Random.Range(0, hairCount);
			hairs[hair].PlayShampooParticle();
		}
		
		// While the button is held, relaxation is suspended. Releasing it clears the last position
		// so the next drag starts fresh.
		if(Input.GetMouseButton(0)) {return;}
		lastMousePosition = null;
		
		if(hairUpdates > 0) {
			for(int i = 0; i < hairCount; i++) {
				hairs[i].UpdateHair();
			}
			hairUpdates--;
			
			mr.sharedMesh.vertices = vertices;
		}
	}
	
	public void HandleInput(int currentFinger) {
		dt = Time.smoothDeltaTime;
		
		FingerGestures.Finger finger = FingerGestures.GetFinger(currentFinger);
		Vector3 mousePosition = FingerUtils.GetWorldPos(finger.Position);
		
		// Without a previous position there is no movement to apply, so the first sample only
		// primes it.
		if(lastMousePosition == null) {
			lastMousePosition = new Point();
			lastMousePosition.p = mousePosition;
			return;
		}
		
		if(SharedGameState.Instance.activeTool > ActiveTool.kNoTool) {
			// Tools receive the current and previous world positions plus the smoothed delta and
			// change the shared arrays. The arrays are then pushed to the mesh.
			toolImplementations[(int) SharedGameState.Instance.activeTool].Action(mousePosition, lastMousePosition.p, dt);
		}
		
		mr.sharedMesh.vertices = vertices;
		mr.sharedMesh.colors32 = colors;
		mr.sharedMesh.uv = uv;
		
		lastMousePosition.p = mousePosition;
	}
	
	#region drop stuff
	/// <summary>
	/// Finds the hair vertex closest to the accessory within 0.1, measured in the XY plane of each
	/// hair's local space. Back hairs get 0.02 added, so a front hair at 0.05 beats a back hair at
	/// 0.04. A back-hair winner first tries the colliders through DropHat.
	/// </summary>
	public bool DropAccessory(GameObject accessory) {
		int index = -1;
		float distance = 0.1f;
		
		Vector3 point = accessory.transform.position;
		
		for(int i = 0; i < hairCount; i++) {
			Hair h = hairs[i];
			Vector3 transformed = h.transform.InverseTransformPoint(point);
			
			for(int k = 0; k < h.customLineRenderer.vertexCount; k++) {
				Vector3 v = h.customLineRenderer.m_Points[k].position;
				
			float d = Vector2.Distance(v, transformed);
			
			if(h.isBackHair) {
				d += 0.02f;
			}
			if(d < distance) {
				distance = d;
				index = i;
			}
			}
			
		}
		
		Accessory a = accessory.GetComponent<Accessory>();
		
		if(index > -1) {
			Hair hair = hairs[index];
			
			if(hair.isBackHair) {
				if(DropHat(accessory)) {
					return true;
				}
			}
			
			
			a.InstallInHair(hair);
			return true;
		}
		return false;
	}
	
	public bool DropHat(GameObject hat) {
		Accessory a = hat.GetComponent<Accessory>();
		
		ArrayList possibleColliders = new ArrayList();
		
		GameObject faceCollider = GameObject.Find("FaceCollider");
		// Hats are never attached to the face collider; candidates are tried in the order face,
		// hats, neck.
		if(faceCollider != null && !a.isHat) {
			possibleColliders.Add(faceCollider);
		}
		
		GameObject hatsCollider = GameObject.Find("HatsCollider");
		if(hatsCollider != null) {
			possibleColliders.Add(hatsCollider);
		}
		
		GameObject neckCollider = GameObject.Find("NeckCollider");
		if(neckCollider != null) {
			possibleColliders.Add(neckCollider);
		}
		
		Vector3[] aCorners = getCornersForObject(a.gameObject);
		
		foreach(GameObject o in possibleColliders) {
			
			int testsWithin = 0;
			
			// Corners are flattened to z 0. A ray along each corner-to-corner segment, limited to
			// its length, attaches on any hit. Otherwise, at least two corners inside the
			// collider's bounds also attach.
			for(int k = 0; k < 4; k++) {
				aCorners[k].z = 0;
				for(int i = 0; i < 4; i++) {
					
					if(k == i) {
						//test same point
						continue;
					}
					
					Ray test = new Ray();
					test.origin = aCorners[k];
					Vector3 dest = aCorners[i] - aCorners[k];
					test.direction = dest;
					RaycastHit info;
					
					if(o.collider.Raycast(test, out info, Vector3.Distance(aCorners[k], aCorners[i]))) {
						
						a.InstallInTarget(o);
						return true;
					}
				}
				
				Bounds b = o.collider.bounds;
				if(b.Contains(aCorners[k])) {
					testsWithin ++;
				}
			}
			if(testsWithin > 1) {
				a.InstallInTarget(o);
				return true;
			}
		}
		
		
		return false;
	}
	
	/// <summary>
	/// Rotation is reset to read unrotated bounds, and extents are divided by local scale to get
	/// local half-sizes around the box collider's center. The corners are mapped with the matrix
	/// captured before the reset, so the original rotation still applies, and then the rotation is
	/// restored. The order is top-left, top-right, bottom-left, bottom-right. The object must have
	/// a BoxCollider.
	/// </summary>
	private Vector3[] getCornersForObject(GameObject g) {
		Matrix4x4 localToWorld = g.transform.localToWorldMatrix;
		Quaternion rotation = g.transform.rotation;
		
		g.transform.rotation = Quaternion.identity;
		Vector3[] corners = new Vector3[4];
		
		Vector3 ext = g.collider.bounds.extents;
		
		//take into account transform scaling and find extents in easy space.
		ext.x = ext.x / g.transform.localScale.x;
		ext.y = ext.y / g.transform.localScale.y;
		
		float position = 0;
		
		BoxCollider box = (BoxCollider) g.collider;
		Vector3 center = box.center;
		corners[0] = localToWorld.MultiplyPoint(new Vector3(center.x - ext.x, center.y + ext.y, position));
		corners[1] = localToWorld.MultiplyPoint(new Vector3(center.x + ext.x, center.y + ext.y, position));
		corners[2] = localToWorld.MultiplyPoint(new Vector3(center.x - ext.x, center.y - ext.y, position));
		corners[3] = localToWorld.MultiplyPoint(new Vector3(center.x + ext.x, center.y - ext.y, position));
		
		g.transform.rotation = rotation;
		return corners;
	}
	#endregion
	
	/// <summary>
	/// The recursion keeps descending after a match, so nested objects with the same name are
	/// deactivated too.
	/// </summary>
	public void DeactivateChildrenOfName(GameObject current, string name) {
		if(current.transform.name == name) {
			current.SetActive(false);
		}
		
		for(int i = 0; i < current.transform.GetChildCount(); i++) {
			DeactivateChildrenOfName(current.transform.GetChild(i).gameObject, name);
		}
	}
	
	public void PopulateListWithChildrenOfName(Transform current, string name, List<GameObject> list) {
		
		if(current.name == name) {
			list.Add(current.gameObject);
		}
		
		for(int i = 0; i < current.GetChildCount(); i++) {
			PopulateListWithChildrenOfName(current.GetChild(i), name, list);
		}
	}
}
