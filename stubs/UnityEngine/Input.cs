// Plain stand-in for the Unity engine: Input (touches and keys fed by the host; finger 0 is mouse button 0 as on a phone), Touch, Time, Screen.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		sealed class Finger
		{
			public int id;
			public Vector2 down, target, reported;
			public bool began, upRequested;
			public TouchPhase phase;
		}

		static readonly List<Finger> s_Fingers = new List<Finger>();
		static Touch[] s_Touches = new Touch[0];
		static readonly HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>(), s_Keys = new HashSet<KeyCode>();
		static Vector3 s_MousePosition;

		public static Touch[] touches => (Touch[])s_Touches.Clone();
		public static Vector3 mousePosition => s_MousePosition;

		static Finger Mouse() => s_Fingers.Find(f => f.id == 0 && f.began);
		/// <summary>
		/// Only button 0 can ever read as pressed, because it comes from finger 0; buttons 1 and 2
		/// always give false here, unlike Unity, which reports the real right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { Finger f = button == 0 ? Mouse() : null; return f != null && f.phase != TouchPhase.Ended; }

		/// <summary>
		/// A key counts as held only from the Update after KeyDown until the next Update clears it,
		/// so just one frame; Unity's GetKey stays true for as long as the key is physically down.
		/// </summary>
		public static bool GetKey(KeyCode key) => s_Keys.Contains(key);

		internal static void FingerDown(int finger, Vector2 pos)
		{
			Finger f = s_Fingers.Find(x => x.id == finger && !x.upRequested);
			if (f != null) { f.target = pos; return; }
			s_Fingers.Add(new Finger { id = finger, down = pos, target = pos, reported = pos });
		}
		internal static void FingerMove(int finger, Vector2 pos)
		{
			Finger f = s_Fingers.Find(x => x.id == finger && !x.upRequested);
			if (f != null) f.target = pos;
		}
		internal static void FingerUp(int finger)
		{
			Finger f = s_Fingers.Find(x => x.id == finger && !x.upRequested);
			if (f != null) f.upRequested = true;
		}
		internal static void KeyDown(KeyCode key) => s_PendingKeys.Add(key);

		internal static void Clear()
		{
			s_Fingers.Clear(); s_Touches = new Touch[0]; s_PendingKeys.Clear(); s_Keys.Clear(); s_MousePosition = Vector3.zero;
		}

		// Once per frame: a new finger is Began (at its down position), then Moved or Stationary,
		// a lifted one Ended for one frame and then gone.
		internal static void Update()
		{
			s_Fingers.RemoveAll(f => f.phase == TouchPhase.Ended && f.began);
			List<Touch> list = new List<Touch>();
			foreach (Finger f in s_Fingers)
			{
				Vector2 before = f.reported;
				if (!f.began) { f.began = true; f.phase = TouchPhase.Began; f.reported = f.down; before = f.down; }
				else
				{
					f.phase = f.upRequested ? TouchPhase.Ended : f.target != f.reported ? TouchPhase.Moved : TouchPhase.Stationary;
					f.reported = f.target;
				}
				list.Add(new Touch { fingerId = f.id, position = f.reported, deltaPosition = f.reported - before, phase = f.phase });
				if (f.id == 0) s_MousePosition = f.reported;
			}
			s_Touches = list.ToArray();
			s_Keys.Clear();
			s_Keys.UnionWith(s_PendingKeys);
			s_PendingKeys.Clear();
		}
	}

	// Every frame is exactly 1/60 s.
	public static class Time
	{
		const float kDelta = 1f / 60f;
		public static float time => (float)(Engine.frameCount / 60.0);
		public static float deltaTime => kDelta;
		public static float smoothDeltaTime => kDelta;
		public static int frameCount => Engine.frameCount;
	}

	public static class Screen
	{
		public static int width => Engine.screenWidth;
		public static int height => Engine.screenHeight;
	}
}
