/*
 * Builds the TestLoad scene entirely in code: a camera, the TestLoad object with startMenu
 * switched on, a logo placed with padding, and a centred loading label whose texture comes from a
 * per-language list.
 */
using UnityEngine;

// "TestLoad": a loader scene for testing that, after 5 s, opens the salon with the next test customer.
public static class TestLoadScene {
	public static void Register() {}

	public static void Build() {
		// Looks down -z from z = 10.
		GameObject cameraObject = new GameObject("Main Camera");
		cameraObject.tag = "MainCamera";
		cameraObject.transform.position = new Vector3(0, 0, 10);
		cameraObject.transform.rotation = Quaternion.Euler(0, 180, 0);
		cameraObject.AddComponent<Camera>().fieldOfView = 60;

		// With startMenu true, the loader later opens the salon with the next test customer;
		// MiscTests clears this flag right after loading to check the route back to the start
		// screen.
		new GameObject("TestLoad").AddComponent<TestLoad>().startMenu = true;

		GameObject logo = new GameObject("Logo");
		logo.AddComponent<MeshFilter>();
		logo.AddComponent<MeshRenderer>().material = Placeholders.Material();
		logo.AddComponent<AutoPlacement>().padding = new Vector2(10, 10);

		GameObject label = new GameObject("LoadingLabel");
		label.transform.position = new Vector3(0.5f, 0.5f, 0);
		// With zero scale, the label's screen rectangle comes only from pixelInset, so the 256 ×
		// 64 inset is centred on the middle of the screen, at position (0.5, 0.5).
		label.transform.localScale = Vector3.zero;
		GUITexture loading = label.AddComponent<GUITexture>();
		loading.pixelInset = new Rect(-128, -32, 256, 64);
		LocalizedGUITexture localized = label.AddComponent<LocalizedGUITexture>();
		// The languages and textures arrays pair by index, so they must keep the same length and
		// order; MiscTests looks up the system language in one array and expects the texture at
		// that index in the other.
		localized.languages = new string[] { "English", "German", "French" };
		localized.textures = new Texture2D[] { Placeholders.Texture(240, 60), Placeholders.Texture(300, 64), Placeholders.Texture(280, 64) };
		localized.defaultTexture = Placeholders.Texture(256, 64);
	}
}
