using UnityEngine;

public static class IntroScenes {
	public static void Register() {}
	public static void BuildIntro() {}
	public static void BuildStartScreen() {}
	public static void BuildLoaderScene() {}
}
