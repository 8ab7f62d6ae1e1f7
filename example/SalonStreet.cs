using UnityEngine;

// The salon's street behind the window (passers-by, outdoor walls and sign), the clock, the radio
// and the salon's debug helpers.
public static class SalonStreet {
	// name, speed, zOffsetLeft, zOffsetRight, looping sound ("" is silent)
	static readonly object[][] cars = {
		new object[] { "car_yellow", 2.5f, 6.5f, 7f, "car_engine" },
		new object[] { "scooter", 3f, 6.5f, 7f, "scooter_engine" },
	};
	static readonly object[][] pedestrians = {
		new object[] { "woman", 0.8f, 5.2f, 5.5f, "footsteps" },
		new object[] { "man_with_dog", 0.7f, 5.2f, 5.5f, "" },
	};

	public static void Register() {
		Placeholders.Sound("Sounds/OutdoorSounds/car_engine", 2f);
		Placeholders.Sound("Sounds/OutdoorSounds/scooter_engine", 1.5f);
		Placeholders.Sound("Sounds/OutdoorSounds/footsteps", 1f);
		foreach (object[] p in cars) RegisterPasserBy(p);
		foreach (object[] p in pedestrians) RegisterPasserBy(p);
	}

	static void RegisterPasserBy(object[] p) {
		Host.RegisterPrefab("OutdoorObjects/" + p[0], () => {
			GameObject go = new GameObject((string)p[0]);
			OutdoorObject o = go.AddComponent<OutdoorObject>();
			// Lanes behind the salon, on the far side from the camera.
			float back = Mathf.Sign(Camera.main.transform.forward.z);
			o.speed = (float)p[1];
			o.zOffsetLeft = (float)p[2] * back;
			o.zOffsetRight = (float)p[3] * back;
			o.soundClip = (string)p[4];
			o.mesh = Mesh(go, "mesh", Vector3.zero);
			Animation idle = Placeholders.Clips(o.mesh, "idle", 1f);
			idle.clip = idle["idle"].clip;
			idle["idle"].wrapMode = WrapMode.Loop;
			return go;
		});
	}

	// A child with a renderer of its own material.
	static GameObject Mesh(GameObject parent, string name, Vector3 localPosition) {
		GameObject go = Placeholders.Child(parent, name, localPosition);
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>().material = Placeholders.Material();
		return go;
	}

	public static void Build() {
		// Places relative to the start page's middle as the camera sees it: r to the right, y up, d
		// behind the customer's z = 0 plane.
		Transform cam = GameObject.Find("Main Camera").transform;
		Vector3 page = new Vector3(GameObject.Find("CameraHolder").transform.position.x, 0, 0);
		System.Func<float, float, float, Vector3> at = (r, y, d) => page + cam.right * r + Vector3.up * y + cam.forward * d;

		// Outside, behind the back wall's window: walls and sign of the houses across, the street.
		GameObject street = new GameObject("Street");
		GameObject walls = Mesh(street, "OutdoorWalls", at(1, 2, 8));
		GameObject sign = Mesh(street, "OutsideSign", at(1, 3, 7.9f));
		GameObject outside = Mesh(street, "OutsideObjects", at(1, 0.5f, 7.5f));

		OutdoorObjects passersBy = Placeholders.Child(street, "OutdoorObjects", Vector3.zero).AddComponent<OutdoorObjects>();
		passersBy.maxNumberOfObjects = 4;
		// spawnPosition2 lies left of spawnPosition1 (OutdoorObject marks a start left of its target as goingLeft).
		// 16.02 apart: no passer-by's step a frame (speed / 60) fits a whole number of times, so none
		// lands exactly on its target, where it would stand for good.
		passersBy.spawnPosition1 = new Vector3(6, 0.4f, 0);
		passersBy.spawnPosition2 = new Vector3(-10.02f, 0.4f, 0);
		foreach (object[] p in cars) passersBy.cars.Add((string)p[0]);
		foreach (object[] p in pedestrians) passersBy.pedestrians.Add((string)p[0]);

		// The clock on the back wall, above the customer of the start page.
		GameObject clockObject = Mesh(null, "Clock", at(-0.6f, 2.85f, 1.9f));
		Clock clock = clockObject.AddComponent<Clock>();
		clock.hoursArm = Mesh(clockObject, "hours_arm", -0.02f * cam.forward);
		clock.minutesArm = Mesh(clockObject, "minutes_arm", -0.03f * cam.forward);
		clock.outdoorWalls = walls;
		clock.outsideSign = sign;
		clock.outsideObjects = outside;
		// One colour for each 3-hour block of the day, from midnight on.
		clock.colors = new Color[] {
			new Color(0.25f, 0.28f, 0.5f), new Color(0.4f, 0.4f, 0.6f), new Color(1f, 0.8f, 0.7f), new Color(1f, 0.97f, 0.9f),
			new Color(1f, 1f, 1f), new Color(1f, 0.9f, 0.75f), new Color(0.85f, 0.55f, 0.5f), new Color(0.35f, 0.35f, 0.55f),
		};

		// The radio on the shelf right of the start page's customer.
		GameObject radio = Mesh(null, "Radio", at(1.1f, 2.45f, 1));
		radio.tag = "GUI";
		Placeholders.Box(radio, new Vector3(0.5f, 0.3f, 0.25f));
		Placeholders.Source(radio, 120f, true);
		radio.AddComponent<Radio>();

		// Debug helpers: frame rate label, a marker under the finger, and two small buttons that ride
		// with the camera at the top of the screen (one opens the TestLoad scene, one logs and has the
		// toolbox tap and long press).
		GameObject fps = new GameObject("FPS");
		fps.transform.position = new Vector3(0.01f, 0.99f, 0);
		fps.AddComponent<FPSScript>().fpsLabel = fps.AddComponent<GUIText>();

		Mesh(null, "FingerMarker", Vector3.zero).AddComponent<MoveToFinger>();

		GameObject hud = Placeholders.Child(cam.parent.gameObject, "DebugHud", cam.localPosition + cam.localRotation * Vector3.forward);
		hud.transform.localRotation = cam.localRotation;
		GameObject testLoad = Mesh(hud, "TestLoadButton", new Vector3(-0.25f, 0.5f, 0));
		testLoad.tag = "GUI";
		Placeholders.Box(testLoad, new Vector3(0.1f, 0.1f, 0.02f));
		Placeholders.Clips(testLoad, "button_highlighted", 0.2f, "button_normal", 0.2f, "button_select", 0.3f);
		testLoad.AddComponent<LoadSceneButton>().sceneToLoad = "TestLoad";

		GameObject hello = Mesh(hud, "ColliderButton", new Vector3(0.25f, 0.5f, 0));
		hello.tag = "GUI";
		Placeholders.Box(hello, new Vector3(0.1f, 0.1f, 0.02f));
		hello.AddComponent<ColliderButton>();
		// FingerGestures toolbox gestures on the same button.
		hello.AddComponent<TBTap>();
		hello.AddComponent<TBLongPress>();
	}
}
