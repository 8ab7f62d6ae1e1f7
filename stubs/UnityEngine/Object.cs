// Plain stand-in for the Unity engine: Object (Unity's null rule, Destroy, Instantiate), Component, Behaviour.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Object follows Unity's null rule: a destroyed object equals null and converts to false, and
	/// Destroy or DestroyImmediate on such an object does nothing. FindObjectsOfType scans the
	/// engine's game objects and skips inactive or destroyed ones. Copy makes a shallow clone with
	/// a new id that is not marked destroyed.
	/// </summary>
	public class Object
	{
		static int s_NextId;
		int m_Id = ++s_NextId;
		string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		static bool IsNull(Object o) => (object)o == null || o.m_Destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object x ? this == x : o == null && m_Destroyed;
		public override int GetHashCode() => m_Id;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (target is Component c) go = c.gameObject;
			if (go != null) go.transform.root.gameObject.m_KeepOnLoad = true;
		}

		public static Object Instantiate(Object original) => Engine.Instantiate(original);

		public static Object FindObjectOfType(System.Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static Object[] FindObjectsOfType(System.Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.objects)
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.m_Components)
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}

		// A copy of an asset (material, mesh, texture, clip) for Instantiate.
		internal virtual Object CloneAsset() => Copy();
		internal Object Copy()
		{
			Object o = (Object)MemberwiseClone();
			o.m_Id = ++s_NextId;
			o.m_Destroyed = false;
			return o;
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken, m_EnableSent, m_Deferred;

		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject.transform;
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

		public Animation animation => m_GameObject.animation;
		public Collider collider => m_GameObject.collider;
		public Renderer renderer => m_GameObject.renderer;
		public Camera camera => m_GameObject.camera;
		public GUITexture guiTexture => m_GameObject.guiTexture;
		public GUIText guiText => m_GameObject.guiText;
		public AudioSource audio => m_GameObject.audio;

		public Component GetComponent(System.Type type) => m_GameObject.GetComponent(type);
		public T GetComponent<T>() where T : Component => m_GameObject.GetComponent<T>();
		public Component GetComponent(string type) => m_GameObject.GetComponent(type);
		public T GetComponentInChildren<T>() where T : Component => m_GameObject.GetComponentInChildren<T>();
		public Component[] GetComponentsInChildren(System.Type type) => m_GameObject.GetComponentsInChildren(type);

		// Engine hooks; MonoBehaviour turns them into messages, engine components act on them.
		internal virtual bool IsEnabled => true;
		internal virtual void DoAwake() { }
		internal virtual void DoEnable() { }
		internal virtual void DoDisable() { }
		internal virtual void DoDestroy() { }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set { if (m_Enabled == value) return; m_Enabled = value; Engine.EnabledChanged(this); }
		}
		internal override bool IsEnabled => m_Enabled;
	}
}
