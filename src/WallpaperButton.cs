/*
 * A button that, when selected, makes the WallpaperManager on its own GameObject switch to the
 * next wallpaper. The highlighted and normal states change nothing.
 */
using UnityEngine;

public class WallpaperButton : ButtonListener {
	
	public override void ButtonHighlighted() {}
	
	public override void ButtonNormal() {}
	public GameObject animatedWallpaper;
	
	private WallpaperManager manager;
	private Material wallpaperMaterial;
	private int materialIndex = 1;
	private bool canCancel = true;
	
	private bool isAnimating = false;
	
	private Texture2D photoRollTexture;
	
	// Use this for initialization
	void Start () {
		manager = gameObject.GetComponent<WallpaperManager>();
	}
	
	public override void DidSelectButton() {
		manager.toggleNormalTexture();
	}

    
}
