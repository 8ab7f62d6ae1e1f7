using System.Reflection;
using UnityEngine;

// Sets up the world the way the built player would have it: every scene and its resources, then the first scene.
public static class Game {
	public static void Boot() {
		Host.Reset();
		FreshStart();
		string data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "HairSalonExample");
		System.IO.Directory.CreateDirectory(data);
		Host.PersistentDataPath = data;

		IntroScenes.Register();
		SalonScene.Register();
		Characters.Register();
		SalonToolsTable.Register();
		SalonAccessories.Register();
		SalonPhotoBooth.Register();
		SalonStreet.Register();
		TestLoadScene.Register();

		Host.RegisterScene("Intro", IntroScenes.BuildIntro);
		Host.RegisterScene("StartScreen", IntroScenes.BuildStartScreen);
		Host.RegisterScene("LoaderScene", IntroScenes.BuildLoaderScene);
		Host.RegisterScene("Salon", SalonScene.Build);
		Host.RegisterScene("TestLoad", TestLoadScene.Build);

		Host.LoadFirstScene();
	}

	// As in a new process, the game's singletons (SharedGameState, SoundManager, AutoFade, ...) start unset.
	static void FreshStart() {
		foreach (System.Type type in typeof(SetupScene).Assembly.GetTypes()) {
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (f.IsLiteral || f.IsInitOnly || f.FieldType.IsValueType || type.ContainsGenericParameters) continue;
				if (f.FieldType.Assembly == type.Assembly || typeof(Object).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
			}
		}
	}
}
