using UnityEngine;

public static class SalonToolsTable {
	public static void Register() {}
	public static void Build() {}
}
