/*
 * A paint can that publishes its colours to SharedGameState when selected and animates its cap
 * open or closed; isActive keeps those cap animations from replaying.
 */
using UnityEngine;

public class PaintBucket : MonoBehaviour {

	public Color hairColor;
	public Color centerColor1;
	public Color centerColor2;
	public Color tipColor;
	public Color canColor;
	public GameObject sprayCanTop;
	public ActiveTool toolId;
	
	private bool isActive = false;
	
	void Start() {
		// Alphas are forced to 1, so every colour paints opaque whatever alpha the fields held.
		hairColor.a = tipColor.a = canColor.a = centerColor1.a = centerColor2.a = 1f;
		sprayCanTop.renderer.material.color = canColor;
	}
	
	public virtual void SelectColor() {
		// The hook runs before the colours are published so subclasses can change them first;
		// colours are republished even when the can is already open.
		WillSelectColor();
		SharedGameState.Instance.activeTool = ActiveTool.kColor;
		SharedGameState.Instance.activeColor = hairColor;
		SharedGameState.Instance.activeTipColor = tipColor;
		SharedGameState.Instance.activeCanColor = canColor;
		SharedGameState.Instance.activeCenterColor1 = centerColor1;
		SharedGameState.Instance.activeCenterColor2 = centerColor2;
		
		if(isActive)
			return;
		
		GameObject bucketCap = this.transform.Find("tool_color_cap").gameObject;
				
		bucketCap.animation.Stop();
		bucketCap.animation.CrossFade("color_can_open", 0.05f);
		
		isActive = true;
	}

	public virtual void WillSelectColor() {
		// Implemented in the subclasses where necessary to make any special animations
	}

	public void DeselectColor() {
		if(!isActive)
			return;
		
		GameObject bucketCap = this.transform.Find("tool_color_cap").gameObject;
					
		bucketCap.animation.Stop();
		bucketCap.animation.CrossFade("color_can_close", 0.05f);
		
		isActive = false;
	}	
}
