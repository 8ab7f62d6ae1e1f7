/*
 * Per-accessory settings plus a shadow object. resetShadow makes the shadow opaque white and lays
 * it at y 0.001 under the holder's local position, scaled flat.
 */
using UnityEngine;

public class AccessoryHolder : MonoBehaviour {
	
	public string accessoryName;
	public bool isHat;
	public bool isGlasses;
	
	public GameObject accessoryShadow;
	
	public float shadowScale = 1.0f;
	public float maxAccessoryScale = 2.0f;
	public float minAccessoryScale = 0.5f;
	
	public void resetShadow()
	{
		if(accessoryShadow == null)
		{
			return;
		}
		
		accessoryShadow.renderer.material.color = new Color(1,1,1,1);
		
		Vector3 shadowPos = this.gameObject.transform.localPosition;
		shadowPos.y = 0.001f;
		
		accessoryShadow.transform.localPosition = shadowPos;
		// Depth is one fifth of the width: shadowScale 2 gives (2, 1, 0.4).
		accessoryShadow.transform.localScale = new Vector3(shadowScale,1,shadowScale*(1.0f/5));
	}
}
