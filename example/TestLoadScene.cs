using UnityEngine;

public static class TestLoadScene {
	public static void Register() {}
	public static void Build() {}
}
