using UnityEngine;

/// <summary>
/// After StartRender is called, the camera's next completed render sets didFinishRender.
/// </summary>
public class RenderTextureCamera : MonoBehaviour {
	public bool shouldRender = false;
	public bool didFinishRender = false;
	
	public void StartRender()
	{
		shouldRender = true;
	}
	
	void OnPostRender()
	{
		if( shouldRender )
		{
			didFinishRender = true;
		}
	}
}
