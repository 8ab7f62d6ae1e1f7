// Plain stand-in for the Unity engine: Animation, AnimationState, AnimationClip. Clips carry only a length and the
// transforms they key; states advance in time each frame, Once clips stop and rewind at their end, queued clips follow.
// A clip that has played holds the transforms it keys at the pose they had when first keyed, each frame before
// LateUpdate, as Unity's sampling writes them (the blank clips have one pose, so the last sample's pose stays).
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		public AnimationClip() { }
		// For the host: a clip of that name lasting length seconds.
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
		// For the host: the transforms (paths under the animated object) the clip keys.
		public string[] paths;
	}

	public class AnimationState
	{
		bool m_Enabled;
		public string name;
		public AnimationClip clip;
		public float time, speed = 1f, weight = 1f;
		public int layer;
		public WrapMode wrapMode;

		public float length => clip != null ? clip.length : 0f;
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
		// A state plays while it is enabled.
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public void AddMixingTransform(Transform mix) { }
		public void AddMixingTransform(Transform mix, bool recursive) { }

		public static implicit operator bool(AnimationState s) => s != null;

		internal void Stop() { m_Enabled = false; time = 0f; }
	}

	public class Animation : Behaviour
	{
		List<AnimationState> m_States = new List<AnimationState>();
		List<AnimationState> m_Queue = new List<AnimationState>();
		Dictionary<Transform, Vector3> m_HeldPosition = new Dictionary<Transform, Vector3>();
		Dictionary<Transform, Quaternion> m_HeldRotation = new Dictionary<Transform, Quaternion>();
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;

		public AnimationState this[string name] => m_States.Find(s => s.name == name);

		// The first clip added becomes the default clip, like the first clip in the editor's list.
		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = this[newName];
			if (s == null) m_States.Add(s = new AnimationState { name = newName });
			s.clip = clip;
			s.wrapMode = clip.wrapMode;
			if (this.clip == null) this.clip = clip;
		}

		public bool isPlaying => m_States.Exists(s => s.enabled);
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public bool Play() => clip != null && Play(clip.name);
		public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
		// Others stop; a state already playing goes on from where it is, a stopped one from its time (0 after a stop).
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = Find(animation);
			if (s == null) return false;
			foreach (AnimationState o in m_States)
				if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) o.Stop();
			s.enabled = true;
			return true;
		}
		public void CrossFade(string animation) => Play(animation);
		public void CrossFade(string animation, float fadeLength) => Play(animation);
		public void CrossFade(string animation, float fadeLength, PlayMode mode) => Play(animation, mode);

		public AnimationState CrossFadeQueued(string animation) => PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
		public AnimationState CrossFadeQueued(string animation, float fadeLength) => PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) => PlayQueued(animation, queue, PlayMode.StopSameLayer);
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode) => PlayQueued(animation, queue, mode);
		public AnimationState PlayQueued(string animation) => PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
		public AnimationState PlayQueued(string animation, QueueMode queue) => PlayQueued(animation, queue, PlayMode.StopSameLayer);
		// CompleteOthers: starts from the beginning once nothing else plays; PlayNow: starts now from the beginning.
		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
		{
			AnimationState s = Find(animation);
			if (s == null) return null;
			if (queue == QueueMode.PlayNow || (!isPlaying && m_Queue.Count == 0)) StartFromBeginning(s, mode);
			else m_Queue.Add(s);
			return s;
		}

		public void Stop() { foreach (AnimationState s in m_States) s.Stop(); m_Queue.Clear(); }
		public void Stop(string name) { this[name]?.Stop(); m_Queue.RemoveAll(s => s.name == name); }

		AnimationState Find(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
			return s;
		}

		void StartFromBeginning(AnimationState s, PlayMode mode)
		{
			s.Stop();
			s.time = s.speed < 0f ? s.length : 0f;
			Play(s.name, mode);
		}

		internal override void DoEnable() { if (playAutomatically && clip != null && this[clip.name] != null) Play(clip.name); }

		// One frame: playing states move by dt * speed; at the end Once stops (time back to 0),
		// ClampForever holds, Loop and PingPong go on (times within 1e-4 s of the end count as the end, so a clip
		// lasts a whole number of frames); then the next queued clip starts if nothing plays.
		internal void Advance(float dt)
		{
			foreach (AnimationState s in m_States)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : s.clip != null && s.clip.wrapMode != WrapMode.Default ? s.clip.wrapMode : wrapMode;
				if (w == WrapMode.ClampForever) s.time = Mathf.Clamp(s.time, 0f, s.length);
				else if (w != WrapMode.Loop && w != WrapMode.PingPong && (s.speed > 0f ? s.time >= s.length - 1e-4f : s.speed < 0f && s.time <= 1e-4f))
					s.Stop();
			}
			if (m_Queue.Count > 0 && !isPlaying)
			{
				AnimationState next = m_Queue[0];
				m_Queue.RemoveAt(0);
				StartFromBeginning(next, PlayMode.StopSameLayer);
			}
			foreach (AnimationState s in m_States)
				if (s.enabled && s.clip != null && s.clip.paths != null)
					foreach (string path in s.clip.paths)
					{
						Transform t = transform.Find(path);
						if (t != null && !m_HeldPosition.ContainsKey(t)) { m_HeldPosition[t] = t.localPosition; m_HeldRotation[t] = t.localRotation; }
					}
			foreach (KeyValuePair<Transform, Vector3> held in m_HeldPosition)
			{
				held.Key.localPosition = held.Value;
				held.Key.localRotation = m_HeldRotation[held.Key];
			}
		}
	}
}
