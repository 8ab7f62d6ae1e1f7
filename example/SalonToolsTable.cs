using UnityEngine;

// The salon's tools table: five pages (ToolGroups, groupIndex i at x = 4 - 2i) with their tools,
// colour buckets and shower handle, the pagination and selected-tool markers. Table objects
// stand at z = 0.6 near y 1.07, the bottom of the screen; the table planes behind them drag pages.
public static class SalonToolsTable {
	const float toolY = 1.07f;
	const float toolZ = 0.6f;

	public static void Register() {
		// Clips named by ToolComb and ToolCut.
		for (int i = 1; i <= 3; i++) {
			Placeholders.Sound("Sounds/comb_action_" + i, 0.5f);
			Placeholders.Sound("Sounds/scissors_action_" + i, 0.3f);
		}
	}

	public static void Build() {
		// The pages and their tools are made before the table, so every Tool has started (in its
		// inactive pose) when the table chooses the first page's tool.
		GameObject[] pages = new GameObject[5];
		GameObject[] planes = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			pages[i] = Placeholders.Child(null, "ToolGroup" + i, new Vector3(4 - 2 * i, 0, 0));
			planes[i] = Placeholders.Child(pages[i], "TablePlane", new Vector3(0, 1.05f, 0.5f));
			planes[i].tag = "ToolsTable";
			Placeholders.Box(planes[i], new Vector3(2, 0.3f, 0.02f));
		}

		pages[0].AddComponent<ToolGroup>().groupIndex = 0;
		Page(pages[1], 1, ToolHolder(pages[1], "Curler", ActiveTool.kToolCurler, -0.6f), ToolHolder(pages[1], "Straightener", ActiveTool.kToolStraightener, -0.36f),
			ToolHolder(pages[1], "Frizzer", ActiveTool.kToolFrizzer, -0.12f), ToolHolder(pages[1], "Grower", ActiveTool.kToolGrower, 0.12f),
			ToolHolder(pages[1], "Razor", ActiveTool.kToolRazor, 0.36f), ToolHolder(pages[1], "Towel", ActiveTool.kToolTowel, 0.6f));

		// The photo booth page's tool is the camera slot; its holder takes no touch and hides the marker.
		GameObject cameraTool = Placeholders.Child(pages[2], "PhotoBoothTool", new Vector3(0, toolY, toolZ));
		Tool camera = AddTool(cameraTool, ActiveTool.kToolCamera, Placeholders.Child(cameraTool, "ModelHolder", Vector3.zero));
		camera.hideToolMarker = true;
		camera.skipActiveAndInactiveAnimations = true;
		Page(pages[2], 2, cameraTool).toolHolders = new GameObject[0];

		Page(pages[3], 3, ToolHolder(pages[3], "Comb", ActiveTool.kToolComb, -0.5f), ToolHolder(pages[3], "Scissors", ActiveTool.kToolScissors, -0.25f),
			ToolHolder(pages[3], "Shampoo", ActiveTool.kToolShampoo, 0), ToolHolder(pages[3], "BlowDryer", ActiveTool.kToolBlowDryer, 0.25f),
			ToolHolder(pages[3], "Shaver", ActiveTool.kToolShaver, 0.5f));

		Page(pages[4], 4, Bucket(pages[4], "Red", -0.6f, new Color(0.8f, 0.1f, 0.1f), new Color(0.9f, 0.2f, 0.2f), new Color(1, 0.3f, 0.3f), new Color(1, 0.5f, 0.5f), false),
			Bucket(pages[4], "Blue", -0.36f, new Color(0.1f, 0.2f, 0.8f), new Color(0.2f, 0.3f, 0.9f), new Color(0.3f, 0.4f, 1), new Color(0.5f, 0.6f, 1), false),
			Bucket(pages[4], "Blond", -0.12f, new Color(0.9f, 0.8f, 0.4f), new Color(0.95f, 0.85f, 0.5f), new Color(1, 0.9f, 0.6f), new Color(1, 0.95f, 0.7f), false),
			Bucket(pages[4], "Rainbow", 0.12f, Color.red, Color.yellow, Color.green, Color.blue, true),
			ShowerHandle(pages[4], 0.45f));

		GameObject cameraHolder = GameObject.Find("CameraHolder");
		GameObject marker = Placeholders.Child(null, "SelectedToolMarker", new Vector3(0, 0.99f, toolZ));
		marker.AddComponent<MeshRenderer>().material = Placeholders.Material();

		// The pagination dots ride with the camera along the bottom edge, in the pages' order
		// (page 0 on the left of the screen, as its page is: screen right is world -x).
		GameObject[] dots = new GameObject[5];
		for (int i = 0; i < 5; i++)
			dots[i] = Placeholders.Child(cameraHolder, "PaginationMarker" + i, new Vector3(0.06f * (2 - i), -0.6f, -1.7f));
		GameObject dot = Placeholders.Child(cameraHolder, "PaginationMarker", new Vector3(0, -0.6f, -1.69f));

		GameObject table = new GameObject("ToolsTable");
		foreach (GameObject page in pages) page.transform.parent = table.transform;
		ToolsTable toolsTable = table.AddComponent<ToolsTable>();
		toolsTable.tablePlanes = planes;
		toolsTable.paginationMarkers = dots;
		toolsTable.paginationMarker = dot;
		toolsTable.selectedToolMarker = marker;
		toolsTable.paintBucketsHolder = pages[4];
		toolsTable.cameraHolder = cameraHolder;
		toolsTable.cameraPage = 2;
	}

	// A page of tools; the first holder is the page's tool until another is chosen.
	static ToolGroupTools Page(GameObject page, int index, params GameObject[] holders) {
		ToolGroupTools group = page.AddComponent<ToolGroupTools>();
		group.groupIndex = index;
		group.toolHolders = holders;
		group.currentTool = holders[0];
		return group;
	}

	// A tool on the table: the holder (Tool, box collider) > modelHolder > model, both with the selection clips.
	static GameObject ToolHolder(GameObject page, string name, ActiveTool id, float x) {
		GameObject holder = Placeholders.Child(page, "Tool_" + name, new Vector3(x, toolY, toolZ));
		Placeholders.Box(holder, new Vector3(0.2f, 0.18f, 0.05f));
		AddTool(holder, id, Placeholders.Child(holder, "ModelHolder", Vector3.zero));
		return holder;
	}

	static Tool AddTool(GameObject holder, ActiveTool id, GameObject modelHolder) {
		GameObject model = Placeholders.Child(modelHolder, "Model", Vector3.zero);
		model.AddComponent<MeshRenderer>().material = Placeholders.Material();
		Placeholders.Clips(modelHolder, "ToolSelectionActive", 0.3f, "ToolSelectionInactive", 0.3f);
		Placeholders.Clips(model, "ToolSelectionActive", 0.3f, "ToolSelectionInactive", 0.3f);
		Tool tool = holder.AddComponent<Tool>();
		tool.toolId = id;
		tool.modelHolder = modelHolder;
		tool.mainModel = model;
		// Empty, as the editor leaves unset strings.
		tool.customAnimationActive = tool.customAnimationInactive = tool.customAnimationIdle = "";
		return tool;
	}

	// A colour bucket: its cap ("tool_color_cap", tinted with the can colour) opens while it is chosen.
	static GameObject Bucket(GameObject page, string name, float x, Color hair, Color center1, Color center2, Color tip, bool rainbow) {
		GameObject go = Placeholders.Child(page, "PaintBucket_" + name, new Vector3(x, toolY, toolZ));
		Placeholders.Box(go, new Vector3(0.2f, 0.18f, 0.05f));
		GameObject cap = Placeholders.Child(go, "tool_color_cap", new Vector3(0, 0.08f, 0));
		cap.AddComponent<MeshRenderer>().material = Placeholders.Material();
		Placeholders.Clips(cap, "color_can_open", 0.3f, "color_can_close", 0.3f);
		PaintBucket bucket = rainbow ? go.AddComponent<RainbowPaintBucket>() : go.AddComponent<PaintBucket>();
		bucket.hairColor = hair;
		bucket.centerColor1 = center1;
		bucket.centerColor2 = center2;
		bucket.tipColor = tip;
		bucket.canColor = hair;
		bucket.sprayCanTop = cap;
		bucket.toolId = ActiveTool.kColor;
		return go;
	}

	// The shower: a handle hanging on a spring just above the table, its hose and five water jets;
	// the two particle colliders beside the customer's head, out of the touches' way (layer 2).
	// It hangs at z 0.2, where ToolShower leaves it, and high enough that the ray to it passes over
	// the table plane (z 0.5, up to y 1.2), so it can be taken again after each use.
	static GameObject ShowerHandle(GameObject page, float x) {
		const float showerY = 1.27f;
		const float showerZ = 0.2f;
		GameObject go = Placeholders.Child(page, "ShowerHandle", new Vector3(x, showerY, showerZ));
		Placeholders.Box(go, new Vector3(0.2f, 0.2f, 0.05f));
		GameObject head = Placeholders.Child(go, "showerHandle", Vector3.zero);
		// Taking the handle is using it: the touch goes on to the customer, the handle following the finger.
		AddTool(go, ActiveTool.kToolShower, head).InstantOn = true;
		GameObject hose = Placeholders.Child(page, "ShowerHose", Vector3.zero);
		hose.AddComponent<LineRenderer>();
		ShowerHandle handle = go.AddComponent<ShowerHandle>();
		handle.showerHandle = head;
		handle.lineRendererHolder = hose;
		// Hangs where it stands: the anchor is the spring's stretched length (R + g * mass / k = 2.52) above it.
		handle.springFixedPosition = new Vector3(0, showerY + Mathf.Sqrt(2.52f * 2.52f - showerZ * showerZ), 0);
		ParticleSystem[] jets = new ParticleSystem[5];
		for (int i = 0; i < 5; i++) {
			jets[i] = Placeholders.Child(head, "Water" + (i + 1), new Vector3(0.02f * (i - 2), -0.05f, 0)).AddComponent<ParticleSystem>();
			jets[i].emissionRate = 40;
		}
		handle.particleSystem1 = jets[0];
		handle.particleSystem2 = jets[1];
		handle.particleSystem3 = jets[2];
		handle.particleSystem4 = jets[3];
		handle.particleSystem5 = jets[4];

		GameObject cameraHolder = GameObject.Find("CameraHolder");
		foreach (string side in new[] { "Left", "Right" }) {
			GameObject c = Placeholders.Child(cameraHolder, "ShowerParticleCollider_" + side, new Vector3(side == "Left" ? 0.45f : -0.45f, 0, -2.3f));
			c.layer = 2;
			Placeholders.Box(c, new Vector3(0.3f, 0.6f, 0.05f));
		}
		return go;
	}
}
