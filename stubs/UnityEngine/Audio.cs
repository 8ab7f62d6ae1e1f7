// Plain stand-in for the Unity engine: AudioClip and AudioSource. Nothing is heard; a source plays for its clip's
// length (or on and on when it loops), so isPlaying and time behave as in Unity.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
		// For the host: a clip of that name lasting length seconds.
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		float m_Volume = 1f;
		bool m_Playing;
		public AudioClip clip;
		public float pitch = 1f, time, dopplerLevel = 1f;
		public bool loop, playOnAwake = true;

		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public bool isPlaying => m_Playing;

		public void Play()
		{
			if (!m_EnableSent) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			if (clip == null) return;
			time = 0f;
			m_Playing = true;
		}
		public void Stop() { m_Playing = false; time = 0f; }

		internal override void DoEnable() { if (playOnAwake && clip != null) Play(); }
		internal override void DoDisable() => Stop();

		internal void Advance(float dt)
		{
			if (!isPlaying) return;
			if (clip == null) { Stop(); return; }
			time += dt * Mathf.Abs(pitch);
			if (time < clip.length - 1e-4f) return;
			if (loop && clip.length > 0f) time %= clip.length;
			else Stop();
		}
	}
}
