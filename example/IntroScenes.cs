using UnityEngine;

// The intro, "StartScreen" and "LoaderScene" as the editor would hold them, with blank art.
// StartScreen: the stand-in's clips move nothing, so the camera group stays where it is and its two
// clips only give the camera moves their length. One view therefore holds the logo, the play
// button, the three customer photos below it and the back button, all on the z = 0 plane.
public static class IntroScenes {
	const float CameraMoveSeconds = 1.5f;

	// One photo per customer: the model it loads and its haircut file.
	static readonly string[,] customers = {
		{ "Anton", "anton1" },
		{ "Havanna", "havanna1" },
		{ "Mac", "mac1" },
	};

	public static void Register() {
		Host.RegisterAsset("Materials/TransitionMaterial", Placeholders.Material());
		Placeholders.Sound("Sounds/hs2_jingle", 3f);
		Placeholders.Sound("Sounds/hs2_drumloop", 8f);
		Placeholders.Sound("Sounds/ui_startbutton_pressed", 0.5f);
		Placeholders.Sound("Sounds/ui_button_pressed", 0.3f);
	}

	public static void BuildIntro() {
		GameObject fingerGestures = new GameObject("FingerGestures");
		fingerGestures.AddComponent<FingerGestures>();
		fingerGestures.AddComponent<TBInputManager>();
		new GameObject("IntroPlayer").AddComponent<IntroPlayer>();
	}

	public static void BuildStartScreen() {
		GameObject cameraGroup = new GameObject("CameraGroup");
		Placeholders.Clips(cameraGroup, "StartScreenCameraToCharacters", CameraMoveSeconds,
			"StartScreenCameraToPlayButton", CameraMoveSeconds).playAutomatically = false;

		GameObject mainCamera = Placeholders.Child(cameraGroup, "Main Camera", new Vector3(0, 0, -5));
		mainCamera.tag = "MainCamera";
		Camera cam = mainCamera.AddComponent<Camera>();
		cam.fieldOfView = 60;
		mainCamera.AddComponent<AudioListener>();
		mainCamera.AddComponent<FadeInStartScene>();

		GameObject logo = Placeholders.Child(null, "HS2_logo", new Vector3(0, 2.2f, 0));
		logo.AddComponent<MeshRenderer>().material = Placeholders.Material();
		Placeholders.Clips(logo, "logo_enter", 2f).playAutomatically = false;

		GameObject playButton = Button("PlayButton", new Vector3(0, 0.7f, 0), new Vector3(2.4f, 1.2f, 0.2f));
		playButton.AddComponent<PlayButton>();

		GameObject renderCharacters = Placeholders.Child(null, "RenderCharacters", new Vector3(0, -1.6f, 0));
		PhotoRenderer photoRenderer = renderCharacters.AddComponent<PhotoRenderer>();
		GameObject photoCamera = Placeholders.Child(renderCharacters, "PhotoCamera", new Vector3(0, 0, -20));
		Camera photoCam = photoCamera.AddComponent<Camera>();
		photoCam.targetTexture = new RenderTexture(512, 256, 16);
		photoCamera.AddComponent<RenderTextureCamera>();
		photoRenderer.photoFrames = new GameObject[customers.GetLength(0)];
		for (int i = 0; i < customers.GetLength(0); i++) {
			GameObject photo = Placeholders.Child(renderCharacters, "Photo" + customers[i, 0], new Vector3(2.5f * (i - 1), 0, 0));
			Placeholders.Box(photo, new Vector3(2f, 2f, 0.1f));
			Material photoMaterial = Placeholders.Material();
			photoMaterial.mainTexture = photoCam.targetTexture;
			photo.AddComponent<MeshRenderer>().material = photoMaterial;
			CharacterPhoto who = photo.AddComponent<CharacterPhoto>();
			who.model = customers[i, 0];
			who.haircut = customers[i, 1];
			who.haircutLow = customers[i, 1];
			photoRenderer.photoFrames[i] = photo;
		}

		GameObject backButton = Button("BackButton", new Vector3(3.2f, 2.4f, 0), new Vector3(0.8f, 0.6f, 0.2f));
		BackButton back = backButton.AddComponent<BackButton>();

		StartScreenController controller = new GameObject("StartScreenController").AddComponent<StartScreenController>();
		controller.playButton = playButton;
		controller.camerGroup = cameraGroup;
		controller.renderCharacters = renderCharacters;
		controller.homeButtonHigh = HomeButtonTexture("HomeButtonHigh", new Rect(16, -112, 96, 96));
		controller.homeButtonLow = HomeButtonTexture("HomeButtonLow", new Rect(8, -56, 48, 48));
		back.startScreenController = controller;
	}

	public static void BuildLoaderScene() {
		new GameObject("SceneLoader").AddComponent<SceneLoader>();
	}

	// A 3D button the ButtonListener picks by its collider, with the optional button clips.
	static GameObject Button(string name, Vector3 position, Vector3 size) {
		GameObject button = Placeholders.Child(null, name, position);
		Placeholders.Box(button, size);
		button.AddComponent<MeshRenderer>().material = Placeholders.Material();
		Placeholders.Clips(button, "button_highlighted", 0.2f, "button_normal", 0.2f, "button_select", 0.3f).playAutomatically = false;
		return button;
	}

	// A GUITexture hung from the top-left corner of the screen by its pixel inset.
	static GUITexture HomeButtonTexture(string name, Rect inset) {
		GameObject go = Placeholders.Child(null, name, new Vector3(0, 1, 0));
		go.transform.localScale = Vector3.zero;
		GUITexture texture = go.AddComponent<GUITexture>();
		texture.texture = Placeholders.Texture((int)inset.width, (int)inset.height);
		texture.pixelInset = inset;
		return texture;
	}
}
