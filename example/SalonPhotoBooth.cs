using UnityEngine;

// The salon's photo booth (tools table page 2, x = 0): the camera button on the table, the photo
// camera and the printed photo riding with the camera, and the wallpaper behind the customer with
// its roll (clips "wallpaper_up"/"wallpaper_down") and the six "PhotoBooth/Textures/PhotoBoothBg<n>".
public static class SalonPhotoBooth {
	public const float WallpaperUpSeconds = 0.5f;
	public const float PhotoSlideSeconds = 1f;

	public static void Register() {
		for (int i = 1; i <= 6; i++) {
			Texture2D texture = Placeholders.Texture(256, 256);
			texture.name = "PhotoBoothBg" + i;
			Host.RegisterAsset("PhotoBooth/Textures/PhotoBoothBg" + i, texture);
		}
	}

	// The side of the customer's z = 0 plane the main camera is on (+1 or -1): the table stands there.
	public static float TowardCamera() {
		return Mathf.Sign(GameObject.Find("Main Camera").transform.position.z);
	}

	public static void Build() {
		GameObject page = GameObject.Find("ToolGroup2");
		GameObject cameraHolder = GameObject.Find("CameraHolder");
		Transform mainCamera = GameObject.Find("Main Camera").transform;
		float front = TowardCamera();

		// The camera button on the table. Touches' raycasts pass it (layer 2) to the table plane
		// behind, so a press on it may scroll the table; the button picks its own collider.
		GameObject button = Placeholders.Child(page, "Camera", new Vector3(0, 1.07f, 0.62f * front));
		button.layer = 2;
		Placeholders.Box(button, new Vector3(0.3f, 0.2f, 0.05f));
		button.AddComponent<MeshRenderer>().material = Placeholders.Material();
		button.AddComponent<CameraButton>();

		// The photo camera sees what the main camera sees, into its own texture, only when asked.
		GameObject photoCamera = Placeholders.Child(cameraHolder, "CameraPhoto", mainCamera.localPosition);
		photoCamera.transform.localRotation = mainCamera.localRotation;
		Camera camera = photoCamera.AddComponent<Camera>();
		camera.fieldOfView = 60;
		camera.targetTexture = new RenderTexture(512, 384, 24);
		camera.enabled = false;

		// The printed photo, just in front of the camera; "photo_slide" brings it out.
		GameObject photo = Placeholders.Child(cameraHolder, "photobooth_photo", mainCamera.localPosition + mainCamera.localRotation * new Vector3(0, 0.3f, 0.8f));
		photo.transform.localRotation = mainCamera.localRotation;
		photo.AddComponent<MeshRenderer>().material = Placeholders.Material();
		Placeholders.Clips(photo, "photo_slide", PhotoSlideSeconds, "photo_idle", 1f).playAutomatically = false;

		// The wallpaper on the wall behind the customer; its button is the pull at the top right.
		GameObject wallpaper = Placeholders.Child(page, "Wallpaper", new Vector3(0, 1.9f, -0.5f * front));
		wallpaper.tag = "GUI";
		Placeholders.Box(wallpaper, new Vector3(0.3f, 0.3f, 0.05f)).center = new Vector3(1.1f, 0.55f, 0.05f * front);
		GameObject roll = Placeholders.Child(wallpaper, "WallpaperRoll", Vector3.zero);
		Placeholders.Clips(roll, "wallpaper_up", WallpaperUpSeconds, "wallpaper_down", WallpaperUpSeconds).playAutomatically = false;
		GameObject plane = Placeholders.Child(roll, "PhotoBoothWallpaper", Vector3.zero);
		plane.transform.localScale = new Vector3(2, 2.4f, 1);
		plane.AddComponent<MeshRenderer>().material = Placeholders.Material();
		wallpaper.AddComponent<WallpaperManager>().animatedWallpaper = roll;
		wallpaper.AddComponent<WallpaperButton>().animatedWallpaper = roll;
	}
}
