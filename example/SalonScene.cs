using UnityEngine;

public static class SalonScene {
	public static void Register() {}
	public static void Build() {}
}
