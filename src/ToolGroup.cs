using UnityEngine;

/// <summary>
/// Page of tools; its x position becomes the camera stop for the page.
/// </summary>
public class ToolGroup : MonoBehaviour {
	public float cameraPosition = 0;
	public int   groupIndex     = 0;
	
	// Use this for initialization
	void Start () {
		cameraPosition = gameObject.transform.localPosition.x;
		Initialize();		
	}
	
	/// <summary>
	/// Hook for subclasses, called once from Start after cameraPosition is set.
	/// </summary>
	public virtual void Initialize() { 
		//Do nothing in base class, implement this in subclasses	
	}
	
	public virtual GameObject ToolWithCollider(RaycastHit hit) {
		return(null);	
	}
	
	public virtual void DidSelectGroup() {
		SharedGameState.Instance.activeTool = ActiveTool.kNoTool;		
	}
	public virtual GameObject currentToolHolder() {
		return(null);
	}
}
