// Replacement for the FingerGestures touch plugin: turns UnityEngine.Input.touches into the static finger events the game uses.
using System.Collections.Generic;
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void FingerMoveEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);

	public static event FingerDownEventHandler OnFingerDown;
	public static event FingerMoveEventHandler OnFingerMove;
	public static event FingerUpEventHandler OnFingerUp;

	public class Finger
	{
		public int Index;
		public Vector2 Position;
		public Vector2 PreviousPosition;
		public float StartTime;
	}

	static FingerGestures instance;
	static readonly Dictionary<int, Finger> fingers = new Dictionary<int, Finger>();

	/// The finger with this index while it is down, else null.
	public static Finger GetFinger(int index)
	{
		Finger f;
		return fingers.TryGetValue(index, out f) ? f : null;
	}

	void Awake()
	{
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		fingers.Clear();
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		if (instance == this) {
			instance = null;
			fingers.Clear();
		}
	}

	void Update()
	{
		if (instance != this)
			return;
		List<int> seen = new List<int>();
		foreach (Touch t in Input.touches) {
			int id = t.fingerId;
			seen.Add(id);
			Finger f = GetFinger(id);
			if (f == null) {
				f = new Finger { Index = id, Position = t.position, PreviousPosition = t.position, StartTime = Time.time };
				fingers[id] = f;
				if (OnFingerDown != null)
					OnFingerDown(id, t.position);
			} else {
				f.PreviousPosition = f.Position;
				f.Position = t.position;
				if (f.Position != f.PreviousPosition && OnFingerMove != null)
					OnFingerMove(id, f.Position);
			}
			if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
				Release(f);
		}
		foreach (Finger f in new List<Finger>(fingers.Values))
			if (!seen.Contains(f.Index))
				Release(f);
	}

	static void Release(Finger f)
	{
		fingers.Remove(f.Index);
		if (OnFingerUp != null)
			OnFingerUp(f.Index, f.Position, Time.time - f.StartTime);
	}
}
