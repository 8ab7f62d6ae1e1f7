using UnityEngine;
using System.Collections;

/// <summary>
/// Renders the customers into the start-screen photos once, then lets the white start flash fade,
/// and animates the photo that is picked.
/// </summary>
public class PhotoRenderer : MonoBehaviour {

	public GameObject[] photoFrames;
	
	IEnumerator Start()
	{
		RenderTextureCamera renderCamera = gameObject.GetComponentInChildren<RenderTextureCamera>();
		renderCamera.StartRender();
		
		while(!renderCamera.didFinishRender)
		{
			yield return null;
		}
		
		// The photos keep the rendered picture, so the camera does not render again.
		renderCamera.camera.enabled = false;
		
		// The white flash hides the start screen until the photos are ready.
		FadeInStartScene fadeIn = Camera.main.GetComponent<FadeInStartScene>();
		fadeIn.keepFlash = false;
	}
	
	public void animatePhoto(GameObject photo)
	{
		StartCoroutine(bouncePhoto(photo));
	}
	
	/// <summary>
	/// Grows the photo by a fifth and back to its size over 0.6 s.
	/// </summary>
	private IEnumerator bouncePhoto(GameObject photo)
	{
		Vector3 normalScale = photo.transform.localScale;
		float t = 0;
		while(t < 1)
		{
			t = Mathf.Clamp01(t + Time.deltaTime / 0.6f);
			photo.transform.localScale = normalScale * (1 + 0.2f * Mathf.Sin(t * Mathf.PI));
			yield return null;
		}
		photo.transform.localScale = normalScale;
	}
}
