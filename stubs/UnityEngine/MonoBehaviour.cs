// Plain stand-in for the Unity engine: MonoBehaviour (messages found by reflection like Unity), coroutines and their yield instructions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// MonoBehaviour sends engine hooks on as messages and starts coroutines through Routine.
	/// Routine runs each coroutine at once up to its first yield. ResumeAll then resumes it
	/// according to what it yielded: a frame later for null, after the wait for WaitForSeconds,
	/// when isDone is set for AsyncOperation, and in the end-of-frame pass for WaitForEndOfFrame. A
	/// coroutine waiting on another resumes from that one's Finish. Stopping a coroutine only marks
	/// it done.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Started;

		internal override void DoAwake() => Engine.Call(this, "Awake");
		internal override void DoEnable() => Engine.Call(this, "OnEnable");
		internal override void DoDisable() => Engine.Call(this, "OnDisable");
		internal override void DoDestroy() => Engine.Call(this, "OnDestroy");

		public Coroutine StartCoroutine(IEnumerator routine) => Routine.Start(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator e = Engine.InvokeMethod(this, methodName, value, value != null) as IEnumerator;
			if (e == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Routine.Start(this, e, methodName);
		}
		public void StopCoroutine(string methodName) => Routine.Stop(this, r => r.method == methodName);
		public void StopCoroutine(IEnumerator routine) => Routine.Stop(this, r => r.it == routine);
		public void StopCoroutine(Coroutine routine) => Routine.Stop(this, r => r.handle == routine);
		public void StopAllCoroutines() => Routine.Stop(this, r => true);
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal Routine m_Routine;
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	// One running coroutine. Resumed by the frame loop: after Update (null, WaitForSeconds, AsyncOperation)
	// or at the end of the frame (WaitForEndOfFrame); a coroutine waiting on a nested one resumes when it ends.
	internal sealed class Routine
	{
		internal static readonly List<Routine> all = new List<Routine>();
		static long s_Phase;

		internal MonoBehaviour owner;
		internal IEnumerator it;
		internal string method;
		internal Coroutine handle;
		internal object wait;
		internal int yieldFrame;
		internal long yieldPhase;
		internal float resumeAt;
		internal bool done;
		internal List<Routine> waiters;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator it, string method)
		{
			if (it == null) throw new System.NullReferenceException("routine is null");
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Routine r = new Routine { owner = owner, it = it, method = method };
			r.handle = new Coroutine { m_Routine = r };
			all.Add(r);
			r.Advance();
			return r.handle;
		}

		internal static void Stop(MonoBehaviour owner, System.Predicate<Routine> match)
		{
			foreach (Routine r in all)
				if (!r.done && r.owner == (object)owner && match(r)) r.done = true;
		}

		void Advance()
		{
			bool more;
			try { more = it.MoveNext(); }
			catch (System.Exception e) { Debug.LogException(e); more = false; }
			if (done) return;
			if (!more) { Finish(); return; }
			wait = it.Current;
			yieldFrame = Time.frameCount;
			yieldPhase = s_Phase;
			if (wait is WaitForSeconds w) resumeAt = Time.time + w.m_Seconds;
			else if (wait is Coroutine c)
			{
				if (c.m_Routine == null || c.m_Routine.done) wait = null;
				else (c.m_Routine.waiters ??= new List<Routine>()).Add(this);
			}
		}

		void Finish()
		{
			done = true;
			if (waiters == null) return;
			foreach (Routine p in waiters)
				if (!p.done && p.wait == handle && !p.owner.m_Destroyed) p.Advance();
		}

		internal static void ResumeAll(bool endOfFrame)
		{
			s_Phase++;
			int frame = Time.frameCount, n = all.Count;
			for (int i = 0; i < n; i++)
			{
				Routine r = all[i];
				if (r.done) continue;
				if (r.owner.m_Destroyed) { r.done = true; continue; }
				object w = r.wait;
				bool ready;
				if (endOfFrame) ready = w is WaitForEndOfFrame && r.yieldPhase < s_Phase;
				else if (w is WaitForEndOfFrame || w is Coroutine) ready = false;
				else if (w is WaitForSeconds) ready = r.yieldFrame < frame && Time.time >= r.resumeAt - 1e-4f;
				else if (w is AsyncOperation op) ready = op.isDone;
				else ready = r.yieldFrame < frame;
				if (ready) r.Advance();
			}
		}
	}
}
