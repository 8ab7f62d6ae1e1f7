using UnityEngine;

// Blank stand-ins for the game's missing art, shared by the example's scene files.
public static class Placeholders {
	// A silent clip of the given length in seconds.
	public static AudioClip Clip(string name, float seconds) {
		return new AudioClip(name, seconds);
	}

	// A silent clip registered for Resources.Load(path); named after the path's last part.
	public static AudioClip Sound(string path, float seconds) {
		AudioClip clip = Clip(path.Substring(path.LastIndexOf('/') + 1), seconds);
		Host.RegisterAsset(path, clip);
		return clip;
	}

	// An AudioSource on go playing a blank clip of that length.
	public static AudioSource Source(GameObject go, float seconds, bool loop) {
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = Clip(go.name, seconds);
		source.loop = loop;
		source.playOnAwake = false;
		return source;
	}

	public static Texture2D Texture(int width, int height) {
		return new Texture2D(width, height);
	}

	public static Material Material() {
		return new Material(Shader.Find("Diffuse"));
	}

	// Adds an Animation (if missing) holding clips named as given, each of the length that follows it:
	// Clips(go, "enter", 1.5f, "idle1", 2f).
	public static Animation Clips(GameObject go, params object[] namesAndLengths) {
		Animation anim = go.animation ?? go.AddComponent<Animation>();
		for (int i = 0; i + 1 < namesAndLengths.Length; i += 2) {
			string name = (string)namesAndLengths[i];
			anim.AddClip(new AnimationClip(name, System.Convert.ToSingle(namesAndLengths[i + 1])), name);
		}
		return anim;
	}

	public static BoxCollider Box(GameObject go, Vector3 size) {
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		return box;
	}

	// A new object under parent at the given local position.
	public static GameObject Child(GameObject parent, string name, Vector3 localPosition) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		return go;
	}
}
