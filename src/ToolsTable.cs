/*
 * Runs the swipeable tools table: a camera holder slides along x between pages, one per child
 * ToolGroup, while a pagination marker and a selected-tool marker follow. Touches flow through
 * shouldAcceptTouch, which records the start position and begins a drag, then onTouchMoved, which
 * moves the camera, and onTouchUp, which picks the page. Update then eases the camera to that
 * page. A page change selects the group's tool and tells the WallpaperManager whether page 2 is
 * showing.
 */
using UnityEngine;
using System.Collections;

public class ToolsTable : MonoBehaviour {
	
	ArrayList toolGroups = new ArrayList();

	public GameObject[] tablePlanes;
	public GameObject[] paginationMarkers;
	public GameObject paginationMarker;
	public GameObject selectedToolMarker;
	public GameObject paintBucketsHolder;
	public GameObject cameraHolder;
	public int cameraPage = 0;

	private ToolSounds toolSounds;
	
	private bool isDragging = false;
	private Vector3 startPosition;
	/// <summary>
	/// Starting on page 3 needs at least four groups and four pagination markers.
	/// </summary>
	private int currentPage = 3;

	private float[] positions;
	private float distanceTraveled;
	
	private WallpaperManager wallpaperManager;
	
	// Use this for initialization
	void Start () {
		
		for (int i = 0; i < this.gameObject.transform.childCount; i ++)
		{
			GameObject child = gameObject.transform.GetChild(i).gameObject;
			ToolGroup toolGroup = (child.GetComponent("ToolGroup") as ToolGroup);
			if (toolGroup != null)
				toolGroups.Add(toolGroup);
		}
		
		GameObject soundsHolder = GameObject.Find("Sounds");
		toolSounds = (soundsHolder.GetComponent("ToolSounds") as ToolSounds);
		
		// Indexed by groupIndex, so groupIndex values must be unique and below the group count.
		positions = new float[toolGroups.Count];
		foreach (ToolGroup toolGroup in toolGroups) {
			positions[toolGroup.groupIndex] = toolGroup.gameObject.transform.localPosition.x;
		}
		
		Vector3 pos = paginationMarker.transform.position;
		pos.x = paginationMarkers[currentPage].transform.position.x;
		paginationMarker.transform.position = pos;
		
        
		SelectToolInActiveGroup();
		
		wallpaperManager = GameObject.Find("Wallpaper").GetComponent<WallpaperManager>();
	}
	
	// Update is called once per frame
	void Update () {
		PositionPagination();
		
		if (isDragging) return;
		
		Vector3 currentPagePosition = CurrentPagePosition();
		if (Vector3.Distance(currentPagePosition, cameraHolder.transform.position) > .001f) {
			Vector3 newPos = cameraHolder.transform.position;
			// Eases in two steps: a 7% blend toward the target, then a Lerp by 4.5*deltaTime,
			// about 0.075 at 60 fps. Movement stops within 0.001.
			newPos = .93f*newPos + .07f*currentPagePosition;
			
			cameraHolder.transform.position = Vector3.Lerp(newPos, currentPagePosition, 4.5f*Time.deltaTime);
		}
	}
	
	Vector3 CurrentPagePosition () {
		Vector3 currentPagePosition = new Vector3();
		currentPagePosition.x = positions[currentPage];
		
		// Only x comes from the page; y and z are fixed at 1.6 and 2.3.
		currentPagePosition.y += 1.6f;
		currentPagePosition.z += 2.3f;
		
		return currentPagePosition;
	}
	
	public void ForceToCameraPage()
	{
		currentPage = cameraPage;
		cameraHolder.transform.position = CurrentPagePosition();
		startPosition = cameraHolder.transform.position;

	}
	
	void PositionPagination () {
		Vector3 vec = paginationMarkers[currentPage].transform.position;
		Vector3 vec2 = paginationMarker.transform.position;
		// The marker closes 5% of the remaining gap each frame.
		vec2.x = vec2.x*.95f + vec.x*.05f;
		paginationMarker.transform.position = vec2;
	}
	
	
	public void onTouchUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
	{
		isDragging = false;
		distanceTraveled = 0;
		
		// A release less than 0.1 from the start position leaves the page unchanged.
		if (Vector3.Distance(startPosition, cameraHolder.transform.position) < .1f)
			return;
		
		int oldCurrentPage = currentPage;
		// A release held under 0.3 s is judged by direction only. A longer hold snaps to the
		// nearest page.
		if (timeHeldDown < .300f){
			DetectSideSwipe(timeHeldDown);
		}
		else {
			GoToClosestPage();
		}
		
		if (currentPage != oldCurrentPage) {
			SelectToolInActiveGroup();
			
			if (currentPage == 2){ 
				wallpaperManager.isOnPhotoPage(true);
			}
			else {
				wallpaperManager.isOnPhotoPage(false);
			}
		}
	}
	
	void GoToClosestPage () {
		float minDistance = 99;
		int indexOfClosest = -1;
		for (int k = 0; k < toolGroups.Count; k ++) {
			float dx = Mathf.Abs(cameraHolder.transform.position.x - positions[k]);
			// The current page gets a 1.3 penalty, so a long drag settles on a neighbour unless
			// the camera is much nearer its own page.
			if (k == currentPage)
				dx += 1.3f;
			
			if (dx < minDistance) {
				minDistance = dx;
				indexOfClosest = k;
			}
		}
		
		currentPage = indexOfClosest;
	}
	
	void DetectSideSwipe(float timeHeldDown) {
		float dx = startPosition.x - cameraHolder.transform.position.x;

		float threshold = .05f;
		// onTouchMoved treats positions[0] as the highest x, so a camera moved more than 0.05
		// toward lower x goes to the next page. The result is clamped to valid pages.
		if (dx > threshold) {
			currentPage ++;
		}
		else if (dx < -threshold) {
			currentPage --;
		}
		
		if (currentPage < 0) {
			currentPage = 0;
		} 
		else if (currentPage > toolGroups.Count - 1) {
			currentPage = toolGroups.Count - 1;
		}
	}
	
	public void onTouchMoved(int fingerIndex, Vector2 fingerPos)
	{
		Vector2 prevFingerPos = FingerGestures.GetFinger(fingerIndex).PreviousPosition;
		Vector2 currFingerPos = FingerGestures.GetFinger(fingerIndex).Position;
		
		distanceTraveled += Mathf.Abs(prevFingerPos.x - currFingerPos.x);
		// Nothing moves until the finger has travelled 20 screen units horizontally since the last
		// release.
		if (distanceTraveled < 20) return;
		
		float z = cameraHolder.transform.position.z;
		Vector3 fingerPosition = new Vector3(currFingerPos.x, currFingerPos.y, z);
		Vector3 fingerPositionPrevious = new Vector3(prevFingerPos.x, prevFingerPos.y, z);
		
		Vector3 a = Camera.main.ScreenToWorldPoint(fingerPosition);
		Vector3 b = Camera.main.ScreenToWorldPoint(fingerPositionPrevious);
		
		Vector3 pos = cameraHolder.transform.position;
		// Previous minus current world x, so the camera moves against the finger and the table
		// follows it.
		float dx = b.x - a.x;
		float pos2 = pos.x + dx;
		
		// Beyond either end page, movement is damped to 45%.
		if (pos2 > positions[0]) {
			dx *= .45f;
		}
		else if (pos2 < positions[toolGroups.Count - 1]) {
			dx *= .45f;
		}
		
		pos.x += dx;
		cameraHolder.transform.position = pos;
 	}
	
	public bool shouldAcceptTouch(int fingerIndex, Vector2 fingerPos)
	{
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(fingerPos.x, fingerPos.y, 0));
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit) == false)
			return false;
		
		startPosition = cameraHolder.transform.position;

		// A touch on the table surface only starts a drag.
		if (hit.collider.tag == "ToolsTable") {
			isDragging = true;
			return true;
		}

		foreach (ToolGroup toolGroup in toolGroups)
		{
			GameObject toolHolder = toolGroup.ToolWithCollider(hit);
			if (toolHolder == null) continue;

			toolSounds.DidSelectTool();
			
			isDragging = true;
			PositionMarkerForTool(toolHolder);
			Tool tool = (Tool)toolHolder.GetComponent("Tool");
			// InstantOn tools refuse the touch, though the marker has already moved and isDragging
			// is set.
			if (tool != null && tool.InstantOn) {
				return false;
			}
			
			return true;
		}
		
		return false;
	}
	
	void PositionMarkerForTool (GameObject toolHolder) {
		if (toolHolder == null) return;
		
		Tool toolOfHolder = toolHolder.GetComponent<Tool>();
		if (toolOfHolder != null && toolOfHolder.hideToolMarker) 
			selectedToolMarker.SetActive(false);
		else 
			selectedToolMarker.SetActive(true);
		
		Vector3 vec = toolHolder.transform.position;
		selectedToolMarker.transform.position = new Vector3(vec.x, selectedToolMarker.transform.position.y, vec.z);
	}
	
	void SelectToolInActiveGroup () {
		
		foreach (ToolGroup toolGroup in toolGroups)
		{
			if (toolGroup.groupIndex == currentPage) {
				toolGroup.DidSelectGroup();
				PositionMarkerForTool(toolGroup.currentToolHolder());
			}
		}	
	}
}
