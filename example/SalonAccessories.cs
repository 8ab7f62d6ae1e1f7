using UnityEngine;

// The salon's accessory page (tools table page 0, x = 4): the "AccessoryBox" (Accessories) with its
// groups, each waiting in a slot on the table; the "Accessories/<name>" prefabs and the shadow; the
// head, face and neck colliders that hats and glasses are dropped on, riding with the customer.
public static class SalonAccessories {
	// name, hat, glasses, smallest and largest scale (the prefab's box is 1 x 1 before scaling)
	static readonly object[,] accessories = {
		{ "hat_straw", true, false, 0.3f, 0.8f },
		{ "hat_party", true, false, 0.25f, 0.7f },
		{ "glasses_sun", false, true, 0.18f, 0.5f },
		{ "glasses_heart", false, true, 0.18f, 0.5f },
		{ "bow_pink", false, false, 0.1f, 0.35f },
		{ "flower_daisy", false, false, 0.1f, 0.35f },
		{ "clip_star", false, false, 0.08f, 0.3f },
	};

	// One group per slot on the table, left to right as the page has them.
	public static readonly string[][] Groups = {
		new[] { "hat_straw", "hat_party" },
		new[] { "glasses_sun", "glasses_heart" },
		new[] { "bow_pink", "flower_daisy", "clip_star" },
	};

	public static void Register() {
		for (int i = 0; i < accessories.GetLength(0); i++) {
			int row = i;
			Host.RegisterPrefab("Accessories/" + accessories[i, 0], delegate { return Accessory(row); });
		}
		Host.RegisterPrefab("Accessories/AccessoryShadow", delegate {
			GameObject shadow = new GameObject("AccessoryShadow");
			Quad(shadow);
			return shadow;
		});
	}

	// An accessory: a quad with its material, a box to pick it by (layer 9) and its AccessoryHolder.
	static GameObject Accessory(int row) {
		GameObject go = new GameObject((string)accessories[row, 0]);
		go.tag = "Accessory";
		go.layer = 9;
		Quad(go);
		Placeholders.Box(go, new Vector3(1, 1, 0.1f));
		AccessoryHolder holder = go.AddComponent<AccessoryHolder>();
		holder.accessoryName = go.name;
		holder.isHat = (bool)accessories[row, 1];
		holder.isGlasses = (bool)accessories[row, 2];
		holder.minAccessoryScale = (float)accessories[row, 3];
		holder.maxAccessoryScale = (float)accessories[row, 4];
		return go;
	}

	static void Quad(GameObject go) {
		Mesh mesh = new Mesh();
		mesh.vertices = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0) };
		mesh.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
		mesh.triangles = new[] { 0, 2, 1, 2, 3, 1 };
		go.AddComponent<MeshFilter>().mesh = mesh;
		go.AddComponent<MeshRenderer>().material = Placeholders.Material();
	}

	public static void Build() {
		// The box lies on page 0 of the table, its slots in front of the table plane.
		GameObject page = GameObject.Find("ToolGroup0");
		GameObject box = Placeholders.Child(page, "AccessoryBox", new Vector3(0, 1.07f, 0.6f * SalonPhotoBooth.TowardCamera()));
		Accessories script = box.AddComponent<Accessories>();
		for (int i = 0; i < Groups.Length; i++) {
			AccessoryGroup group = new AccessoryGroup();
			group.accessories = Groups[i];
			group.spawnGameObject = Placeholders.Child(box, "AccessorySpawn" + i, new Vector3(0.45f * (i - 1), 0, 0));
			script.accessoryGroups.Add(group);
		}

		// Where hats, glasses and neck wear stay: around the customer's head (camera holder local
		// (0, 0.3, -2.3), as the HeadCollider), out of the touches' raycasts (layer 2).
		GameObject cameraHolder = GameObject.Find("CameraHolder");
		Target(cameraHolder, "HatsCollider", new Vector3(0, 0.6f, -2.3f), new Vector3(0.6f, 0.3f, 0.2f));
		Target(cameraHolder, "FaceCollider", new Vector3(0, 0.28f, -2.3f), new Vector3(0.36f, 0.22f, 0.2f));
		Target(cameraHolder, "NeckCollider", new Vector3(0, -0.12f, -2.3f), new Vector3(0.3f, 0.16f, 0.2f));
	}

	static void Target(GameObject parent, string name, Vector3 localPosition, Vector3 size) {
		GameObject go = Placeholders.Child(parent, name, localPosition);
		go.layer = 2;
		Placeholders.Box(go, size);
	}
}
