/*
 * Switches a model between two named animations: the active one starts at once, and the inactive
 * one cross-fades over 0.3 seconds.
 */
using UnityEngine;

public class InteractiveTool : MonoBehaviour {
	public GameObject mainModel;
	public string activeAnimationName;
	public string inactiveAnimationName;
	
	public void setActive() {
		mainModel.transform.animation.Play(activeAnimationName);
	}
	
	public void setInactive() {
		mainModel.transform.animation.CrossFade(inactiveAnimationName, 0.3f);
	}
}
