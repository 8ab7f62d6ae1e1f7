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

		/// <summary>
		/// Any string can be assigned here; Unity throws when a tag that is not defined in the
		/// project is assigned.
		/// </summary>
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

		public T GetComponentInChildren<T>() where T : Component
		{
			Component[] all = GetComponentsInChildren(typeof(T));
			return all.Length > 0 ? (T)all[0] : null;
		}
		public T[] GetComponentsInChildren<T>() where T : Component => System.Array.ConvertAll(GetComponentsInChildren(typeof(T)), c => (T)c);
		// This object's and its active descendants' components, depth first.
		public Component[] GetComponentsInChildren(System.Type type)
		{
			List<Component> list = new List<Component>();
			Collect(this, type, list);
			return list.ToArray();
		}

		static void Collect(GameObject go, System.Type type, List<Component> list)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
			foreach (Transform child in go.m_Transform.m_Children)
				Collect(child.m_GameObject, type, list);
		}

		// Unity 4 shortcut properties.
		public Animation animation => GetComponent<Animation>();
		public Collider collider => GetComponent<Collider>();
		public Renderer renderer => GetComponent<Renderer>();
		public Camera camera => GetComponent<Camera>();
		public GUITexture guiTexture => GetComponent<GUITexture>();
		public GUIText guiText => GetComponent<GUIText>();
		public AudioSource audio => GetComponent<AudioSource>();

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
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
		/// <summary>
		/// A tag that is not defined just gives an empty array in this stub, whereas Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.objects)
				if (!go.m_Destroyed && go.tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}
	}
}
