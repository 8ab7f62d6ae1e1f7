using UnityEngine;

public static class Characters {
	public static void Register() {}
}
