// Plain stand-in for the Unity engine: the calls the HOST (example program, tests) uses to play the engine's part.
namespace UnityEngine
{
	public static class Host
	{
		public static System.IO.TextWriter Output = System.Console.Out;
		public static string PersistentDataPath { get; set; } = System.IO.Path.GetTempPath();
		public static bool QuitCalled => Engine.quitCalled;

		// Empty world: every object gone (their OnDisable/OnDestroy run), registrations cleared, time, input,
		// PlayerPrefs, quit flag and GUI clicks reset, Random seeded with 0, screen 1024x768.
		public static void Reset() => Engine.Reset();

		public static void RegisterScene(string name, System.Action build) =>
			Engine.scenes.Add(new System.Collections.Generic.KeyValuePair<string, System.Action>(name, build));
		public static void RegisterPrefab(string path, System.Func<GameObject> recipe) => Engine.prefabRecipes[path] = recipe;
		public static void RegisterAsset(string path, Object asset) => Engine.assets[path] = asset;

		public static void LoadFirstScene()
		{
			Engine.RequestLevel(0, "first scene");
			Engine.LoadLevelNow(0);
		}

		public static void Step() => Engine.Step();

		public static void FingerDown(int finger, Vector2 screenPos) => Input.FingerDown(finger, screenPos);
		public static void FingerMove(int finger, Vector2 screenPos) => Input.FingerMove(finger, screenPos);
		public static void FingerUp(int finger) => Input.FingerUp(finger);
		public static void KeyDown(KeyCode key) => Input.KeyDown(key);
		public static void Click(string label) => GUI.Click(label);
	}
}
