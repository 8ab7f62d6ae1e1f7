// Plain stand-in for the Unity engine: GameObject (components, active state, tags, Find, SendMessage).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true, m_KeepOnLoad, m_IsPrefab, m_Dying;
		internal System.Func<GameObject> m_Recipe;
		readonly Transform m_Transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_IsPrefab = Engine.prefabDepth > 0;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!m_IsPrefab) Engine.objects.Add(this);
		}
		public GameObject(string name, params System.Type[] components) : this(name)
		{
			foreach (System.Type t in components) AddComponent(t);
		}

		public Transform transform => m_Transform;
		public GameObject gameObject => this;

		public bool activeSelf => m_ActiveSelf;
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			Engine.ActiveChanged(this, was);
		}
		public bool CompareTag(string tag) => this.tag == tag;

		public Component AddComponent(System.Type componentType) => Engine.AddComponent(this, componentType);
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(string className)
		{
			System.Type t = Engine.FindComponentType(className);
			if (t == null)
			{
				Debug.LogError("AddComponent: script class '" + className + "' could not be found.");
				return null;
			}
			return AddComponent(t);
		}

		public Component GetComponent(System.Type type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component GetComponent(string type)
		{
			System.Type t = Engine.FindComponentType(type);
			return t == null ? null : GetComponent(t);
		}
		public Component[] GetComponents(System.Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
			return list.ToArray();
		}
		public T[] GetComponents<T>() where T : Component => System.Array.ConvertAll(GetComponents(typeof(T)), c => (T)c);

		public Component GetComponentInChildren(System.Type type)
		{
			Component[] all = GetComponentsInChildren(type, false);
			return all.Length > 0 ? all[0] : null;
		}
		public T GetComponentInChildren<T>() where T : Component => (T)GetComponentInChildren(typeof(T));
		public Component[] GetComponentsInChildren(System.Type type) => GetComponentsInChildren(type, false);
		public Component[] GetComponentsInChildren(System.Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			Collect(this, type, includeInactive, list);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>() where T : Component => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component =>
			System.Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)c);

		static void Collect(GameObject go, System.Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
			foreach (Transform child in go.m_Transform.m_Children)
				Collect(child.m_GameObject, type, includeInactive, list);
		}

		// Unity 4 shortcut properties.
		public Animation animation => GetComponent<Animation>();
		public Collider collider => GetComponent<Collider>();
		public Renderer renderer => GetComponent<Renderer>();
		public Camera camera => GetComponent<Camera>();
		public GUITexture guiTexture => GetComponent<GUITexture>();
		public GUIText guiText => GetComponent<GUIText>();
		public AudioSource audio => GetComponent<AudioSource>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, object value) => BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Broadcast(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		static bool Broadcast(GameObject go, string methodName, object value)
		{
			bool found = Engine.SendMessage(go, methodName, value);
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				found |= Broadcast(child.m_GameObject, methodName, value);
			return found;
		}

		// Active objects only, in creation order; a name with '/' is a path from an object down.
		public static GameObject Find(string name)
		{
			string first = name, rest = null;
			int slash = name.IndexOf('/');
			if (slash >= 0)
			{
				if (slash == 0) { name = name.Substring(1); slash = name.IndexOf('/'); }
				first = slash < 0 ? name : name.Substring(0, slash);
				rest = slash < 0 ? null : name.Substring(slash + 1);
			}
			foreach (GameObject go in Engine.objects)
			{
				if (go.m_Destroyed || go.name != first || !go.activeInHierarchy) continue;
				if (rest == null) return go;
				Transform t = go.m_Transform.Find(rest);
				if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.objects)
				if (!go.m_Destroyed && go.tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}
	}
}
