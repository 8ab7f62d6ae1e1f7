using UnityEngine;

public static class SalonAccessories {
	public static void Register() {}
	public static void Build() {}
}
