/*
 * Drives the photo booth wallpaper, cycling six built-in backgrounds or showing a picture read
 * from a file. It swaps textures only while an animation holds the wallpaper raised. Each swap is
 * a coroutine that runs the rise, then the texture change, then the descent. canCancel is false
 * from the start of the rise until the descent begins, and toggle and photo-roll requests are
 * ignored during that time. wallpaperState records which kind of texture is shown, so a loaded
 * photo is freed once it is replaced.
 */
using UnityEngine;
using System; 
using System.Collections;
using System.IO;

public class WallpaperManager : MonoBehaviour {

	public GameObject animatedWallpaper;
	private bool isAnimating = false;
	private Material wallpaperMaterial;
	private int materialIndex = 1;
	private bool canCancel = true;
	private Texture2D photoRollTexture;
	
	private WallpaperState wallpaperState;
	
	// Use this for initialization
	void Start () {

		GameObject plane = GameObject.Find("PhotoBoothWallpaper");
		// Reading .material gives this plane its own material instance, which the texture swaps
		// and _Rotation then change.
		wallpaperMaterial = plane.renderer.material;
		
		// Shows PhotoBoothBg1 immediately and leaves the index at 2.
		ChangeTexture();
		
		
		animatedWallpaper.animation["wallpaper_up"].speed = 1;
		animatedWallpaper.animation["wallpaper_down"].speed = .1f;
		
		wallpaperState = WallpaperState.kNormal;
       
	}
	
	void resetPhotorollTexture(){
		if (photoRollTexture!=null){
			// With makeNoLongerReadable true, Apply drops the CPU copy of the pixels before the
			// texture is destroyed and unused assets are unloaded.
			photoRollTexture.Apply(false,true);
			Destroy(photoRollTexture);
			photoRollTexture = null;
			Resources.UnloadUnusedAssets();
		}
	}
	
	void resetWebcam(){
	}

	
	void setTextureState(WallpaperState newState){
		// Only a real change of state frees the photo texture.
		if(newState == wallpaperState){
			return;
		}
		
		resetPhotorollTexture();
		resetWebcam();
		wallpaperState = newState;
		
	}
	
	public void toggleNormalTexture(){
		//Toggle the normal textures
		if(!canCancel){
		    return;
		}
		
		AnimateNormalTextureChange();
	}
	
	public void isOnPhotoPage(bool isOnPage){
		
		if (!SharedGameState.Instance.shouldUseLowPolyCharacters()){
			return;
		}
	}
	
	public void showPhotoRoll(){
		if(!canCancel){
		       return;
		}
		Screenshot.LoadImageFromPhotoRoll(gameObject.name);
	}
	
	IEnumerator animatePhotoRoll(string path){
		

		yield return StartCoroutine(animateWallpaperUp());
		
		canCancel = false;
		Debug.Log(path);
		resetPhotorollTexture ();
		setTextureState(WallpaperState.kPhotoRoll);
		
    	byte[] bytes = File.ReadAllBytes(path);
        // LoadImage resizes the 1024x1024 texture to the image's own size, which the log after the
        // next frame shows.
        photoRollTexture = new Texture2D(1024,1024, TextureFormat.RGB24,true);
		
        photoRollTexture.LoadImage(bytes);

		wallpaperMaterial.mainTexture = photoRollTexture;

		yield return new WaitForEndOfFrame();
		Debug.Log("Loaded texture: " + photoRollTexture.width + " height: " + photoRollTexture.height);
		
		CharacterHolder charHolder = GameObject.Find("SetupScene").GetComponent<CharacterHolder>();
		CharacterAnimation animationController = charHolder.characterAnimation;
		
		// The character found under SetupScene returns to idle before the wallpaper comes down.
		animationController.PlayIdleAnimation();
		yield return StartCoroutine(animateWallpaperDown());
		
	}
	
	/// <summary>
	/// Receives a file path string and runs the photo sequence.
	/// </summary>
	void DidSelectPhoto(string message)
	{
		StartCoroutine(animatePhotoRoll(message));		
	}
	
	void AnimateNormalTextureChange(){
		if(!canCancel){
		    return;
		}
		// Started and stopped by name, so a change still going down is stopped for the new one.
		if (isAnimating == true)  StopCoroutine("animatedTextureChange");
		isAnimating = true;
		
		StartCoroutine("animatedTextureChange");
	}
	
	IEnumerator animateWallpaperUp () {
		
		canCancel = false;
		SoundManager.SharedInstance.PlaySoundClip("Sounds/photobooth_background_action");
		animatedWallpaper.animation["wallpaper_up"].speed = 1;
		animatedWallpaper.animation.Play("wallpaper_up");
		while (animatedWallpaper.animation.isPlaying) {
			yield return new WaitForEndOfFrame();
		}
	}

	IEnumerator animateWallpaperDown () {
		// The descent is wallpaper_up played backwards from its end.
		animatedWallpaper.animation["wallpaper_up"].speed = -1;
		animatedWallpaper.animation["wallpaper_up"].time = animatedWallpaper.animation["wallpaper_up"].length;
		animatedWallpaper.animation.Play("wallpaper_up");
		
		// Requests are accepted again from here on, while the wallpaper is still descending.
		canCancel = true;
		while (animatedWallpaper.animation.isPlaying) {
			yield return new WaitForEndOfFrame();
		}
		
		isAnimating = false;
	}

	
	IEnumerator animatedTextureChange() {
		yield return StartCoroutine(animateWallpaperUp());

		// Setting the state before the built-in texture loads releases any photo from the roll.
		setTextureState(WallpaperState.kNormal);
		yield return new WaitForEndOfFrame();

		ChangeTexture();
		yield return StartCoroutine(animateWallpaperDown());
	}
	
	void ChangeTexture () {

		// The name is recorded in SharedGameState before loading. Index 6 loads PhotoBoothBg6,
		// then the index wraps to 1.
		String texture_name = "PhotoBoothBg" + materialIndex;
		SharedGameState.Instance.currentBackgroundName = texture_name;
		Texture mainTexture = Resources.Load("PhotoBooth/Textures/PhotoBoothBg" + materialIndex) as Texture;
		
		wallpaperMaterial.mainTexture = mainTexture;
		materialIndex++;
		if (materialIndex > 6) materialIndex = 1;
	}
	
	void Update() {
		float degrees = 0;
		float bgWidth = 1024;
		float bgHeight = 1024;
        float sinAngle = 1024;

        Quaternion rot = Quaternion.Euler(0, 0, degrees);
        Vector2 bgPt = new Vector2(.5f, .5f);
        
        // With degrees 0 and both scales at 1024/1024 = 1, the product is a shift by +0.5, the
        // identity, and a shift by -0.5, which gives the identity matrix. Another angle would
        // rotate about (0.5, 0.5).
        Matrix4x4 bgMatrix = Matrix4x4.TRS(Vector3.zero, rot, new Vector3((bgWidth / sinAngle), (bgHeight / sinAngle), 1));
        Matrix4x4 bgOffset = Matrix4x4.TRS(-bgPt, Quaternion.identity, new Vector3(1.0f, 1.0f, 1.0f));
        Matrix4x4 bgOffsetInverse = Matrix4x4.TRS(bgPt, Quaternion.identity, new Vector3(1.0f, 1.0f, 1.0f));
        wallpaperMaterial.SetMatrix("_Rotation", bgOffsetInverse * bgMatrix * bgOffset);
  	}
}
