using UnityEngine;
using System.Collections;

/// <summary>
/// The photo booth's camera flash: white over the whole screen until the snapshot is taken, then
/// the white fades and a dark cover stays behind the printed photo until the photo is put away.
/// </summary>
public class Flash : MonoBehaviour {
	
	private float whiteAlpha;
	private bool isFlashing;
	private bool showBlack;
	
	public void flash()
	{
		whiteAlpha = 1;
		isFlashing = true;
		showBlack = true;
		StartCoroutine(drawFlash());
	}
	
	public void removeFlash()
	{
		isFlashing = false;
	}
	
	/// <summary>
	/// The component goes with the cover, so the camera button can take the next photo.
	/// </summary>
	public void removeBlack()
	{
		showBlack = false;
		Destroy(this);
	}
	
	private IEnumerator drawFlash()
	{
		while(true)
		{
			yield return new WaitForEndOfFrame();
			if( showBlack )
			{
				// Drawn deeper than the flash, so the printed photo in front of the camera stays visible.
				FullscreenQuad.DrawFullScreenQuad(Color.black, 0.6f, 1f);
			}
			if( whiteAlpha > 0 )
			{
				FullscreenQuad.DrawFullScreenQuad(Color.white, whiteAlpha);
			}
			// After the snapshot the white fades in about half a second.
			if( !isFlashing )
			{
				whiteAlpha = Mathf.Clamp01(whiteAlpha - 2 * Time.deltaTime);
			}
		}
	}
}
