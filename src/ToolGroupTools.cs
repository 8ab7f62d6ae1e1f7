using UnityEngine;

/// <summary>
/// Page of tools and colour buckets. A touched holder becomes the active tool; the page keeps it
/// as its current tool and chooses it again whenever the page is shown.
/// </summary>
public class ToolGroupTools : ToolGroup {
	
	public GameObject[] toolHolders;
	public GameObject currentTool;
	
	public override GameObject ToolWithCollider(RaycastHit hit) {
		foreach (GameObject toolHolder in toolHolders) {
			if (toolHolder.collider == hit.collider) {
				SelectTool(toolHolder);
				return toolHolder;
			}
		}
		return null;
	}
	
	public override void DidSelectGroup() {
		// A page without a current tool leaves no tool active.
		if (currentTool == null) {
			base.DidSelectGroup();
			return;
		}
		SelectTool(currentTool);
	}
	
	public override GameObject currentToolHolder() {
		return currentTool;
	}
	
	/// <summary>
	/// Sets the active tool before returning, because the table plays the select sound by it.
	/// </summary>
	void SelectTool(GameObject toolHolder) {
		if (currentTool != null && currentTool != toolHolder) {
			Tool previousTool = currentTool.GetComponent<Tool>();
			if (previousTool != null)
				previousTool.playInactiveAnimation();
		}
		currentTool = toolHolder;
		
		foreach (GameObject holder in toolHolders) {
			PaintBucket bucket = holder.GetComponent<PaintBucket>();
			if (bucket != null && holder != toolHolder)
				bucket.DeselectColor();
		}
		
		PaintBucket paintBucket = toolHolder.GetComponent<PaintBucket>();
		if (paintBucket != null) {
			paintBucket.SelectColor();
			return;
		}
		
		Tool tool = toolHolder.GetComponent<Tool>();
		SharedGameState.Instance.activeTool = tool.toolId;
		tool.playActiveAnimation();
	}
}
