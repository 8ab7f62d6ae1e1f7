/*
 * Plays a tool's selection and deselection animations; the private isActive flag makes each call
 * do nothing when the tool is already in that state.
 */
using UnityEngine;

public class Tool : MonoBehaviour {
	
	public ActiveTool toolId;
	public GameObject mainModel;
	public GameObject modelHolder;
	
	public string customAnimationActive;
	public string customAnimationInactive;
	public string customAnimationIdle;
	public bool InstantOn = false;
	public bool skipActiveAndInactiveAnimations = false;
	
	private bool isActive;
	
    public bool hideToolMarker = false;

	
	// Use this for initialization
	void Start () {
		// Set true first so playInactiveAnimation, which returns early when inactive, actually
		// runs for tools that have an inactive animation.
		isActive = true;
		
		if (mainModel.animation["ToolSelectionInactive"] || customAnimationInactive.Length > 0) {
			playInactiveAnimation();
		}
		// Any other tool starts inactive as it stands, so its first selection animates.
		isActive = false;
	}
	
	public void playActiveAnimation() {
		if(isActive)
			return;
		if (!skipActiveAndInactiveAnimations)
  			modelHolder.transform.animation.CrossFade("ToolSelectionActive", 0.2f);
		
		if (customAnimationActive.Length > 0) {
			mainModel.transform.animation.Play(customAnimationActive);
			
			if (customAnimationIdle.Length > 0)
				mainModel.animation.PlayQueued(customAnimationIdle);
		}
		
		isActive = true;
	}
	
	public void playInactiveAnimation() {
		if(!isActive)
			return;
		if (!skipActiveAndInactiveAnimations) 
		  	modelHolder.transform.animation.CrossFade("ToolSelectionInactive", 0.2f);
		
		if (customAnimationInactive.Length > 0)
			mainModel.transform.animation.Play(customAnimationInactive);
		
		isActive = false;
	}
}
