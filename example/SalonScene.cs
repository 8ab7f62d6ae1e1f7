using UnityEngine;

// The "Salon" scene's base objects and the resources they use; the table, accessories,
// photo booth and street come from their own files.
public static class SalonScene {
	// Customer's head and hair around the camera's centre on the z = 0 plane (camera holder local).
	static readonly Vector3 headLocal = new Vector3(0, 0.3f, -2.3f);

	public static void Register() {
		// Clips named by ToolSounds, ToolTowel, ToolShampoo and the SoundManager callers in the salon
		// (IntroScenes registers the start screen's and the ui_button_pressed the home button plays).
		Placeholders.Sound("Sounds/shave_action2", 1f);
		foreach (string tool in new[] { "hairdry", "spray", "comb", "scissors", "grow", "shave", "razor",
			"shower", "straightener", "curl", "frizz", "towel", "shampoo" })
			Placeholders.Sound("Sounds/" + tool + "_select", 0.5f);
		for (int i = 1; i <= 3; i++) {
			Placeholders.Sound("Sounds/towel_action_" + i, 0.6f);
			Placeholders.Sound("Sounds/shampoo_action" + i, 0.6f);
			Placeholders.Sound("Sounds/accessories/deco_take_" + i, 0.4f);
			Placeholders.Sound("Sounds/accessories/deco_drop_" + i, 0.4f);
		}
		Placeholders.Sound("Sounds/camera_action", 1f);
		Placeholders.Sound("Sounds/shower_action3_2", 1f);
		Placeholders.Sound("Sounds/photobooth_background_action", 0.8f);
		Placeholders.Sound("Sounds/customer_enters", 1.5f);

		Host.RegisterPrefab("Hair/ShampooPlane", ShampooPlane);
		Host.RegisterPrefab("Particles/ShampooParticle", delegate {
			GameObject go = new GameObject("ShampooParticle");
			go.AddComponent<ParticleSystem>();
			return go;
		});
	}

	// A foam blob: a quad with white corner colours that ShampooParticle tints, and its two clips.
	static GameObject ShampooPlane() {
		GameObject go = new GameObject("ShampooPlane");
		Mesh mesh = new Mesh();
		mesh.vertices = new[] { new Vector3(-0.03f, -0.03f, 0), new Vector3(0.03f, -0.03f, 0), new Vector3(-0.03f, 0.03f, 0), new Vector3(0.03f, 0.03f, 0) };
		mesh.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
		mesh.colors = new[] { Color.white, Color.white, Color.white, Color.white };
		mesh.triangles = new[] { 0, 2, 1, 2, 3, 1 };
		go.AddComponent<MeshFilter>().mesh = mesh;
		go.AddComponent<MeshRenderer>().material = Placeholders.Material();
		Placeholders.Clips(go, "shampoo_bounce", 0.3f, "shampoo_destroy", 0.35f);
		return go;
	}

	public static void Build() {
		// The table starts on page 3 (x = 4 - 2 * 3); the camera looks -z at the z = 0 plane from z = 1.7,
		// as the scripts' screen-to-world distances (camera z) expect.
		GameObject holder = Placeholders.Child(null, "CameraHolder", new Vector3(-2, 1.6f, 2.3f));
		GameObject cam = Placeholders.Child(holder, "Main Camera", new Vector3(0, 0, -0.6f));
		cam.transform.localRotation = Quaternion.Euler(0, 180, 0);
		cam.tag = "MainCamera";
		Camera camera = cam.AddComponent<Camera>();
		camera.fieldOfView = 60;
		cam.AddComponent<AudioListener>();

		// Over the customer's head and hair, moving with the camera as the customer does.
		GameObject head = Placeholders.Child(holder, "HeadCollider", headLocal);
		Placeholders.Box(head, new Vector3(0.6f, 0.7f, 0.05f));
		GameObject useTool = Placeholders.Child(holder, "UseToolCollider", headLocal + new Vector3(0, -0.15f, 0));
		useTool.layer = 10;
		Placeholders.Box(useTool, new Vector3(1.6f, 1.5f, 0.05f));

		GameObject setup = new GameObject("SetupScene");
		setup.AddComponent<SetupScene>().cameraHolder = holder;

		BuildSounds();
		BuildHomeButton();
		new GameObject("AndroidBackButton").AddComponent<AndroidBackButton>();
		new GameObject("BubbleParticlesHolder");
		// The Debug object's SaveHair with the Save button ticked, as set in the editor.
		new GameObject("Debug").AddComponent<SaveHair>().showSaveButton = true;

		SalonToolsTable.Build();
		SalonAccessories.Build();
		SalonPhotoBooth.Build();
		SalonStreet.Build();
	}

	static void BuildSounds() {
		GameObject sounds = new GameObject("Sounds");
		ToolSounds t = sounds.AddComponent<ToolSounds>();
		// One child per tool loop, so each source's FadeOutSound is its own.
		t.razor = Loop(sounds, "razor", 1f);
		t.blowDry = Loop(sounds, "blowDry", 2f);
		t.shower = Loop(sounds, "shower", 2f);
		t.grow = Loop(sounds, "grow", 1.5f);
		t.spray = Loop(sounds, "spray", 1f);
		t.curl = Loop(sounds, "curl", 1.5f);
		t.straighten = Loop(sounds, "straighten", 1.5f);
		t.frizz = Loop(sounds, "frizz", 1.5f);
		t.shampoo = Loop(sounds, "shampoo", 1.5f);
		t.showerHitsHead = Loop(sounds, "showerHitsHead", 1f);
		t.shaveMachineHitsHair = Loop(sounds, "shaveMachineHitsHair", 1f);
	}

	static AudioSource Loop(GameObject parent, string name, float seconds) {
		return Placeholders.Source(Placeholders.Child(parent, name, Vector3.zero), seconds, true);
	}

	// The home button: a GUITexture in the top left corner, a high and a low resolution one,
	// under the holder the camera button hides while it takes a photo.
	static void BuildHomeButton() {
		GameObject buttonHolder = new GameObject("SelectCharacterButtonHolder");
		buttonHolder.AddComponent<ShowHideRenderer>();
		GameObject gui = Placeholders.Child(buttonHolder, "SelectCharacterButtonGUI", Vector3.zero);
		HomeButton home = gui.AddComponent<HomeButton>();
		home.homeButtonHigh = HomeTexture(gui, "HomeButtonHigh", new Rect(16, -112, 96, 96));
		home.homeButtonLow = HomeTexture(gui, "HomeButtonLow", new Rect(8, -56, 48, 48));
	}

	static GUITexture HomeTexture(GameObject parent, string name, Rect inset) {
		GameObject go = Placeholders.Child(parent, name, new Vector3(0, 1, 0));
		go.transform.localScale = Vector3.zero;
		GUITexture texture = go.AddComponent<GUITexture>();
		texture.texture = Placeholders.Texture((int)inset.width, (int)inset.height);
		texture.pixelInset = inset;
		return texture;
	}
}
