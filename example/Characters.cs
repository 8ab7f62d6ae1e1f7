using UnityEngine;

// The customers as blank models: "Characters/<model>" (face parts, clips, strands with HairInfo and
// their own meshes) and "Characters/<name>_Sounds" (CharacterSounds), for Anton, Havanna and Mac.
public static class Characters {
	// Where the salon's camera holder (-2, 1.6, 2.3) has the customer: local (0, -0.3, -2.3).
	static readonly Vector3 rootPosition = new Vector3(-2, 1.3f, 0);
	// The head's centre above the root; the salon's HeadCollider is there.
	static readonly Vector3 headCentre = new Vector3(0, 0.6f, 0);

	static readonly string[] clips = { "enter", "idle1", "idle2", "blink", "reaction1", "blowdry", "razor_start", "razor",
		"face_spray_start", "face_spray", "shower_start", "shower", "photo_faces", "style_start", "style" };
	static readonly float[] clipLengths = { 2f, 3f, 2.5f, 0.3f, 1.5f, 1f, 0.8f, 1f, 0.8f, 1f, 0.8f, 1f, 2f, 0.8f, 1f };
	// Animations with a voice, and the voice's delay.
	static readonly string[] voiced = { "enter", "reaction1", "razor_start", "face_spray_start", "shower_start", "style_start" };

	public static void Register() {
		foreach (string name in new[] { "Anton", "Havanna", "Mac" }) {
			string model = name;
			Host.RegisterPrefab("Characters/" + model, delegate { return Build(model); });
			Host.RegisterPrefab("Characters/" + model + "_Sounds", delegate { return Sounds(model); });
			foreach (string animation in voiced)
				Placeholders.Sound("Sounds/character_sounds/" + Voice(model, animation), 1f);
		}
	}

	static string Voice(string model, string animation) {
		return model.ToLowerInvariant() + "_" + animation;
	}

	static GameObject Sounds(string model) {
		GameObject go = new GameObject(model + "_Sounds");
		CharacterSounds sounds = go.AddComponent<CharacterSounds>();
		foreach (string animation in voiced) {
			CharacterSoundInfo info = new CharacterSoundInfo();
			info.animationName = animation;
			info.soundName = Voice(model, animation);
			info.delay = animation == "enter" ? 0.3f : 0.1f;
			sounds.soundInformation.Add(info);
		}
		return go;
	}

	static GameObject Build(string model) {
		GameObject root = new GameObject(model);
		root.transform.position = rootPosition;
		// "enter" first: the clip that plays when the customer appears.
		for (int i = 0; i < clips.Length; i++) Placeholders.Clips(root, clips[i], clipLengths[i]);

		GameObject head = Placeholders.Child(root, "head", headCentre);
		GameObject face = Placeholders.Child(head, "face", new Vector3(0, -0.05f, -0.02f));
		foreach (string side in new[] { "l", "r" }) {
			float x = side == "l" ? -0.09f : 0.09f;
			Placeholders.Child(face, side + "_eyeball", new Vector3(x, 0.05f, -0.01f));
			Placeholders.Child(face, side + "_eyebrow", new Vector3(x, 0.13f, -0.01f));
			Placeholders.Child(face, side + "_over_eye", new Vector3(x, 0.08f, -0.015f));
			Placeholders.Child(face, side + "_under_eye", new Vector3(x, 0.02f, -0.015f));
		}
		// Every clip keys the head and the face parts, so they hold their pose while it plays.
		string[] keyed = { "head", "head/face", "head/face/l_eyeball", "head/face/r_eyeball", "head/face/l_eyebrow", "head/face/r_eyebrow" };
		foreach (string clip in clips) root.animation[clip].clip.paths = keyed;
		// The model's low hair, hidden once the strands are merged.
		Placeholders.Child(head, "HeadHairGroup", new Vector3(0, 0.1f, 0));

		// The strands sit beside the head, not under it, so the head's follow offsets leave them be.
		GameObject hair = Placeholders.Child(root, "Strands", headCentre);
		Material material = Placeholders.Material();
		string prefix = model.ToLowerInvariant() + "_";
		switch (model) {
		case "Anton":
			// Short brown hair, a fringe falling over the forehead.
			Scalp(hair, material, prefix + "hair", "Hair1", 24, 0.3f, 0.6f, -0.4f, 0, Brown(), false);
			Scalp(hair, material, prefix + "back", "Hair1", 6, 0.35f, 0.3f, -1f, 0.05f, Brown(), true);
			break;
		case "Havanna":
			// Long dark hair down both sides and over the back.
			Scalp(hair, material, prefix + "hair", "Hair1", 30, 0.85f, 0.45f, -1f, 0, Dark(), false);
			Scalp(hair, material, prefix + "back", "Hair1", 10, 0.95f, 0.2f, -1f, 0.05f, Dark(), true);
			break;
		case "Mac":
			// Ginger hair, a full beard and a moustache.
			Scalp(hair, material, prefix + "hair", "Hair1", 20, 0.4f, 0.8f, -0.6f, 0, Ginger(), false);
			Scalp(hair, material, prefix + "back", "Hair1", 6, 0.45f, 0.3f, -1f, 0.05f, Ginger(), true);
			for (int i = 0; i < 10; i++) {
				float angle = Mathf.Lerp(205, 335, i / 9f) * Mathf.Deg2Rad;
				Vector3 at = new Vector3(Mathf.Cos(angle) * 0.2f, Mathf.Sin(angle) * 0.22f - 0.05f, -0.03f);
				Strand(hair, material, prefix + "beard" + i.ToString("00"), "Beard1", at, new Vector2(Mathf.Cos(angle) * 0.4f, -1), 0.18f, i, Ginger(), false);
			}
			for (int i = 0; i < 2; i++) {
				float side = i == 0 ? -1 : 1;
				Strand(hair, material, prefix + "mustache" + i.ToString("00"), "Mustache", new Vector3(side * 0.03f, -0.14f, -0.035f), new Vector2(side, -0.5f), 0.12f, i, Ginger(), false);
			}
			break;
		}
		return root;
	}

	// count strands rooted along the scalp's arc (20..160 degrees), each leaning outward by spread
	// and downward by fall; z 0.05 puts back hair behind the head.
	static void Scalp(GameObject parent, Material material, string name, string tag, int count, float length, float spread, float fall, float z, Color32[] colors, bool back) {
		for (int i = 0; i < count; i++) {
			float angle = Mathf.Lerp(20, 160, count == 1 ? 0.5f : i / (count - 1f)) * Mathf.Deg2Rad;
			Vector3 at = new Vector3(Mathf.Cos(angle) * 0.27f, Mathf.Sin(angle) * 0.3f + 0.05f, z);
			Vector2 direction = new Vector2(Mathf.Cos(angle) * spread, Mathf.Sin(angle) * 0.2f + fall);
			Strand(parent, material, name + i.ToString("00"), tag, at, direction, length, i, colors, back);
		}
	}

	// One strand: a thin spike from its root (the strand's origin) to its tip, nominal length
	// divided by the 1.3 that CharacterHolder scales the x scale by; the x scale varies it by up to 15%.
	static void Strand(GameObject parent, Material material, string name, string tag, Vector3 at, Vector2 direction, float length, int index, Color32[] colors, bool back) {
		GameObject go = Placeholders.Child(parent, name, at);
		go.tag = tag;
		go.transform.localScale = new Vector3(1 + 0.15f * Mathf.Sin(index * 2.3f), 1, 1);
		Vector3 tip = direction.normalized * (length / 1.3f);
		Vector3 side = new Vector3(-direction.y, direction.x, 0).normalized * 0.01f;
		Mesh mesh = new Mesh();
		mesh.vertices = new[] { -side, side, tip };
		mesh.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0.5f, 1) };
		mesh.triangles = new[] { 0, 2, 1 };
		go.AddComponent<MeshFilter>().mesh = mesh;
		go.AddComponent<MeshRenderer>().sharedMaterial = material;

		HairInfo info = go.AddComponent<HairInfo>();
		info.rootColor = colors[0];
		info.baseColor = colors[1];
		info.centerColor1 = colors[2];
		info.centerColor2 = colors[3];
		info.tipColor = colors[4];
		info.hairVariance = 0.2f;
		info.isBackHair = back;
	}

	// Root, base, centre 1, centre 2, tip.
	static Color32[] Brown() {
		return new[] { new Color32(70, 45, 25, 255), new Color32(110, 70, 35, 255), new Color32(120, 78, 40, 255), new Color32(135, 90, 48, 255), new Color32(150, 100, 55, 255) };
	}

	static Color32[] Dark() {
		return new[] { new Color32(30, 20, 15, 255), new Color32(50, 32, 22, 255), new Color32(58, 38, 26, 255), new Color32(66, 44, 30, 255), new Color32(80, 54, 36, 255) };
	}

	static Color32[] Ginger() {
		return new[] { new Color32(140, 60, 20, 255), new Color32(180, 85, 30, 255), new Color32(190, 95, 35, 255), new Color32(200, 105, 42, 255), new Color32(215, 120, 50, 255) };
	}
}
