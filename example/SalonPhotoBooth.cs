using UnityEngine;

public static class SalonPhotoBooth {
	public static void Register() {}
	public static void Build() {}
}
