// Plain stand-in for the Unity engine: the world behind the scripts (object lists, activation, destroy,
// Instantiate, message calls, resources, level loading and the frame loop that Host.Step runs).
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Camera> cameras = new List<Camera>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		static readonly List<Component> deferred = new List<Component>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		internal static int buildDepth, prefabDepth;

		internal static readonly List<KeyValuePair<string, System.Action>> scenes = new List<KeyValuePair<string, System.Action>>();
		internal static readonly Dictionary<string, System.Func<GameObject>> prefabRecipes = new Dictionary<string, System.Func<GameObject>>(System.StringComparer.OrdinalIgnoreCase);
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(System.StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(System.StringComparer.OrdinalIgnoreCase);

		internal static int frameCount, loadedLevel = -1, pendingLevel = -1;
		internal static AsyncOperation pendingOp;
		internal static bool quitCalled;
		internal static int screenWidth = 1024, screenHeight = 768;

		internal static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.m_Destroyed && go.transform.m_Parent == null) DestroyGameObject(go);
			objects.Clear(); components.Clear(); cameras.Clear(); colliders.Clear(); deferred.Clear(); pendingDestroys.Clear(); Routine.all.Clear();
			scenes.Clear(); prefabRecipes.Clear(); assets.Clear(); loaded.Clear();
			buildDepth = prefabDepth = 0;
			frameCount = 0; loadedLevel = pendingLevel = -1; pendingOp = null; quitCalled = false;
			screenWidth = 1024; screenHeight = 768;
			Input.Clear(); GUI.Clear(); PlayerPrefs.DeleteAll(); RenderTexture.active = null;
			AudioListener.volume = 1f; Application.targetFrameRate = -1;
			// Every run starts from seed 0, so random values repeat between runs, where Unity
			// seeds its generator differently at each start.
			Random.seed = 0;
		}

		// ---- components and activation ----

		internal static Component AddComponent(GameObject go, System.Type t)
		{
			if (t == null || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t == typeof(Transform))
			{
				Debug.LogError("AddComponent: '" + t + "' is not a component that can be added.");
				return null;
			}
			foreach (RequireComponent rc in t.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (System.Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && go.GetComponent(req) == null) AddComponent(go, req);
			Component c = (Component)System.Activator.CreateInstance(t, true);
			Attach(go, c);
			return c;
		}

		static void Attach(GameObject go, Component c)
		{
			c.m_GameObject = go;
			go.m_Components.Add(c);
			if (go.m_IsPrefab) return;
			components.Add(c);
			if (c is Camera cam) cameras.Add(cam);
			else if (c is Collider col) colliders.Add(col);
			if (buildDepth > 0) { c.m_Deferred = true; deferred.Add(c); }
			else Activate(c);
		}

		// Objects built by a scene or a prefab recipe wake up (Awake, OnEnable) once the build is over,
		// so the fields the builder set are there, as with Unity's loaded objects.
		static void FlushDeferred()
		{
			while (deferred.Count > 0)
			{
				Component[] list = deferred.ToArray();
				deferred.Clear();
				foreach (Component c in list) c.m_Deferred = false;
				foreach (Component c in list) if (!c.m_Destroyed) Activate(c);
			}
		}

		static void Activate(Component c)
		{
			if (c.m_Deferred || c.m_Destroyed || c.m_GameObject.m_IsPrefab || !c.m_GameObject.activeInHierarchy) return;
			if (!c.m_Awoken) { c.m_Awoken = true; c.DoAwake(); }
			if (c.IsEnabled && !c.m_EnableSent && !c.m_Destroyed && c.m_GameObject.activeInHierarchy)
			{
				c.m_EnableSent = true;
				c.DoEnable();
			}
		}

		static void Deactivate(Component c)
		{
			if (c.m_EnableSent) { c.m_EnableSent = false; c.DoDisable(); }
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.m_GameObject == null || b.m_Destroyed || b.m_Deferred || b.m_GameObject.m_IsPrefab) return;
			if (b.enabled) Activate(b);
			else Deactivate(b);
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (go.m_IsPrefab || go.m_Destroyed || go.activeInHierarchy == wasActive) return;
			SetTreeActive(go, !wasActive);
		}

		static void SetTreeActive(GameObject go, bool on)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (on) Activate(c);
				else
				{
					Deactivate(c);
					if (c is MonoBehaviour mb) mb.StopAllCoroutines();
				}
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
				if (child.m_GameObject.m_ActiveSelf) SetTreeActive(child.m_GameObject, on);
		}

		// ---- destroy ----

		internal static void ScheduleDestroy(Object o, float t) => pendingDestroys.Add(new KeyValuePair<Object, float>(o, Time.time + t));

		internal static void DestroyNow(Object o)
		{
			if (o.m_Destroyed) return;
			if (o is GameObject go) DestroyGameObject(go);
			else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (o is Component c)
			{
				if (c.m_GameObject.activeInHierarchy) Deactivate(c);
				if (c.m_Awoken) c.DoDestroy();
				c.m_Destroyed = true;
				c.m_GameObject.m_Components.Remove(c);
			}
			else o.m_Destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			if (go.m_Dying) return;
			List<GameObject> tree = new List<GameObject>();
			CollectTree(go, tree);
			foreach (GameObject g in tree) g.m_Dying = true;
			if (go.activeInHierarchy)
				foreach (GameObject g in tree)
					if (g.activeInHierarchy)
						foreach (Component c in g.m_Components.ToArray()) Deactivate(c);
			foreach (GameObject g in tree)
				foreach (Component c in g.m_Components.ToArray())
					if (c.m_Awoken && !c.m_Destroyed) c.DoDestroy();
			foreach (GameObject g in tree)
			{
				foreach (Component c in g.m_Components) c.m_Destroyed = true;
				g.m_Destroyed = true;
			}
			Transform p = go.transform.m_Parent;
			if (p != null) p.m_Children.Remove(go.transform);
		}

		static void CollectTree(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform child in go.transform.m_Children) CollectTree(child.m_GameObject, tree);
		}

		static void ProcessDestroys()
		{
			float now = Time.time + 1e-4f;
			KeyValuePair<Object, float>[] list = pendingDestroys.ToArray();
			pendingDestroys.Clear();
			foreach (KeyValuePair<Object, float> d in list)
			{
				if (d.Value > now) pendingDestroys.Add(d);
				else if (!d.Key.m_Destroyed) DestroyNow(d.Key);
			}
			Compact();
			Routine.all.RemoveAll(r => r.done);
		}

		static void Compact()
		{
			objects.RemoveAll(g => g.m_Destroyed);
			components.RemoveAll(c => c.m_Destroyed);
			cameras.RemoveAll(c => c.m_Destroyed);
			colliders.RemoveAll(c => c.m_Destroyed);
		}

		// ---- instantiate ----

		internal static Object Instantiate(Object original)
		{
			if ((object)original == null) throw new System.ArgumentException("The thing you want to instantiate is null.");
			if (original is GameObject go) return CloneGameObject(go);
			if (original is Component c)
			{
				GameObject src = c.m_GameObject;
				GameObject copy = CloneGameObject(src);
				Component[] same = src.GetComponents(c.GetType()), copies = copy.GetComponents(c.GetType());
				int i = System.Array.IndexOf(same, c);
				return i >= 0 && i < copies.Length ? copies[i] : copy.GetComponent(c.GetType());
			}
			Object o = original.CloneAsset();
			o.name = original.name + "(Clone)";
			return o;
		}

		static GameObject CloneGameObject(GameObject src)
		{
			GameObject copy;
			buildDepth++;
			// The clone is rebuilt by running the recipe again, so changes made to the source
			// after it was built are not carried over, unlike Unity, which copies the original's
			// current state.
			try { copy = src.m_Recipe(); }
			finally { buildDepth--; }
			copy.name = src.name + "(Clone)";
			if (buildDepth == 0) FlushDeferred();
			return copy;
		}

		// ---- messages ----

		static readonly Dictionary<(System.Type, string), MethodInfo[]> s_Methods = new Dictionary<(System.Type, string), MethodInfo[]>();

		// Methods named so, the most derived class's first, private ones included (Unity finds message methods so).
		static MethodInfo[] Methods(System.Type type, string name)
		{
			(System.Type, string) key = (type, name);
			if (s_Methods.TryGetValue(key, out MethodInfo[] found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (System.Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) list.Add(m);
				if (list.Count > 0) break;
			}
			return s_Methods[key] = list.ToArray();
		}

		// Calls a message; a coroutine method starts as a coroutine. Exceptions are logged, as Unity does.
		internal static bool Call(MonoBehaviour mb, string name) => Call(mb, name, null, false);
		internal static bool Call(MonoBehaviour mb, string name, object value, bool hasValue)
		{
			MethodInfo[] ms = Methods(mb.GetType(), name);
			if (ms.Length == 0) return false;
			try
			{
				if (InvokeMethod(mb, ms, value, hasValue) is IEnumerator e) mb.StartCoroutine(e);
			}
			catch (System.Exception ex) { Debug.LogException(ex); }
			return true;
		}

		internal static object InvokeMethod(MonoBehaviour mb, string name, object value, bool hasValue)
		{
			MethodInfo[] ms = Methods(mb.GetType(), name);
			return ms.Length == 0 ? null : InvokeMethod(mb, ms, value, hasValue);
		}

		static object InvokeMethod(MonoBehaviour mb, MethodInfo[] ms, object value, bool hasValue)
		{
			MethodInfo zero = null, one = null;
			foreach (MethodInfo m in ms)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) zero ??= m;
				else if (one == null && (value == null ? !ps[0].ParameterType.IsValueType || !hasValue : ps[0].ParameterType.IsInstanceOfType(value))) one = m;
			}
			MethodInfo use = hasValue && one != null ? one : zero ?? one;
			if (use == null) return null;
			object[] args = use.GetParameters().Length == 0 ? null : new[] { value ?? DefaultOf(use.GetParameters()[0].ParameterType) };
			return use.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		static object DefaultOf(System.Type t) => t.IsValueType ? System.Activator.CreateInstance(t) : null;

		internal static bool SendMessage(GameObject go, string name, object value)
		{
			if (go.m_Destroyed || !go.activeInHierarchy) return false;
			bool found = false;
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_Destroyed && Call(mb, name, value, value != null)) found = true;
			return found;
		}

		static readonly Dictionary<string, System.Type> s_Types = new Dictionary<string, System.Type>();

		// A component class by its name, from the game's or the engine's assemblies.
		internal static System.Type FindComponentType(string name)
		{
			if (s_Types.TryGetValue(name, out System.Type found) && found != null) return found;
			foreach (Assembly a in System.AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a.IsDynamic) continue;
				System.Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (System.Type t in types)
					if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t)
						&& (found == null || t.Namespace == null || t.Namespace == "UnityEngine"))
						found = t;
			}
			return s_Types[name] = found;
		}

		// ---- resources ----

		internal static Object Load(string path, System.Type type)
		{
			if (prefabRecipes.TryGetValue(path, out System.Func<GameObject> recipe))
			{
				if (!loaded.TryGetValue(path, out Object prefab) || prefab.m_Destroyed)
				{
					GameObject go;
					prefabDepth++;
					try { go = recipe(); }
					finally { prefabDepth--; }
					go.m_Recipe = recipe;
					if (go.name == "New Game Object") go.name = System.IO.Path.GetFileName(path);
					loaded[path] = prefab = go;
				}
				if (type == null || type.IsInstanceOfType(prefab)) return prefab;
				return typeof(Component).IsAssignableFrom(type) ? ((GameObject)prefab).GetComponent(type) : null;
			}
			if (assets.TryGetValue(path, out Object asset))
				return type == null || type.IsInstanceOfType(asset) ? asset : null;
			if (type != null && !type.IsAssignableFrom(typeof(TextAsset))) return null;
			if (loaded.TryGetValue(path, out Object text)) return text;
			string dir = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", System.IO.Path.GetDirectoryName(path) ?? "");
			string file = System.IO.Path.GetFileName(path);
			if (!System.IO.Directory.Exists(dir)) return null;
			List<string> files = new List<string>(System.IO.Directory.GetFiles(dir, file + ".*"));
			files.RemoveAll(f => f.EndsWith(".meta") || System.IO.Path.GetFileNameWithoutExtension(f) != file);
			if (files.Count == 0) return null;
			files.Sort(System.StringComparer.Ordinal);
			TextAsset ta = new TextAsset(System.IO.File.ReadAllBytes(files[0])) { name = file };
			loaded[path] = ta;
			return ta;
		}

		// ---- levels ----

		internal static AsyncOperation RequestLevel(int index, string label)
		{
			if (index < 0 || index >= scenes.Count)
			{
				Debug.LogError("Level '" + label + "' (" + index + ") couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			pendingLevel = index;
			return pendingOp = new AsyncOperation();
		}

		internal static int SceneIndex(string name) => scenes.FindIndex(s => s.Key == name);

		internal static void LoadLevelNow(int index)
		{
			AsyncOperation op = pendingOp;
			pendingLevel = -1;
			pendingOp = null;
			foreach (GameObject go in objects.ToArray())
				if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_KeepOnLoad) DestroyGameObject(go);
			Compact();
			loadedLevel = index;
			buildDepth++;
			try { scenes[index].Value(); }
			finally { buildDepth--; }
			if (buildDepth == 0) FlushDeferred();
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_Destroyed && mb.m_Awoken && mb.gameObject.activeInHierarchy)
					Call(mb, "OnLevelWasLoaded", index, true);
			if (op != null) op.isDone = true;
		}

		// ---- the frame ----

		internal static void Step()
		{
			frameCount++;
			Input.Update();
			GUI.BeginFrame();
			StartPending();
			CallAll("Update");
			Routine.ResumeAll(false);
			for (int i = 0, n = components.Count; i < n; i++)
			{
				Component c = components[i];
				if (c.m_Destroyed || !c.m_EnableSent) continue;
				if (c is Animation a) a.Advance(Time.deltaTime);
				else if (c is AudioSource s) s.Advance(Time.deltaTime);
			}
			CallAll("LateUpdate");
			foreach (Camera cam in System.Linq.Enumerable.OrderBy(cameras.FindAll(cam => cam.m_EnableSent), cam => cam.depth))
				if (!cam.m_Destroyed && cam.m_EnableSent) cam.Render();
			CallAll("OnGUI");
			Routine.ResumeAll(true);
			ProcessDestroys();
			GUI.EndFrame();
			if (pendingLevel >= 0) LoadLevelNow(pendingLevel);
		}

		// Start for every enabled behaviour that has not started; again for any added meanwhile.
		static void StartPending()
		{
			for (int pass = 0; pass < 100; pass++)
			{
				bool any = false;
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour mb && !mb.m_Started && mb.m_EnableSent && !mb.m_Destroyed)
					{
						mb.m_Started = true;
						any = true;
						Call(mb, "Start");
					}
				if (!any) return;
			}
		}

		static void CallAll(string message)
		{
			int n = components.Count;
			for (int i = 0; i < n; i++)
				if (components[i] is MonoBehaviour mb && mb.m_Started && mb.m_EnableSent && !mb.m_Destroyed)
					Call(mb, message);
		}

		internal static void SendToEnabled(GameObject go, string message)
		{
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour mb && mb.m_EnableSent && !mb.m_Destroyed) Call(mb, message);
		}
	}
}
