using UnityEngine;

public static class SalonStreet {
	public static void Register() {}
	public static void Build() {}
}
