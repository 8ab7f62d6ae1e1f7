// Plain stand-in for the Unity engine: Instantiate of an object that is not a registered prefab. Copies the hierarchy;
// scripts get the fields Unity would serialize (public or [SerializeField]), references inside the copied
// hierarchy pointing at the copies, as Unity's Instantiate does.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags kFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static GameObject Clone(GameObject src)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(src, null, map);
			foreach (KeyValuePair<Object, Object> kv in map)
			{
				if (kv.Value is MonoBehaviour mb)
				{
					CopyFields(kv.Key, mb, mb.GetType(), typeof(MonoBehaviour), map);
					mb.enabled = ((MonoBehaviour)kv.Key).enabled;
				}
				else if (kv.Value is Component c && !(c is Transform))
					for (System.Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(kFields))
							if (typeof(Object).IsAssignableFrom(f.FieldType) || f.FieldType.IsArray && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
								f.SetValue(c, CopyValue(f.GetValue(c), map));
			}
			return copy;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			g.m_ActiveSelf = src.m_ActiveSelf;
			Transform t = g.transform, st = src.transform;
			if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			map[src] = g;
			map[st] = t;
			foreach (Component c in src.m_Components.ToArray())
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component n;
				if (c is MonoBehaviour) n = (Component)System.Activator.CreateInstance(c.GetType(), true);
				else
				{
					n = (Component)c.Copy();
					n.m_Awoken = n.m_EnableSent = n.m_Deferred = false;
					n.CopyInternals();
				}
				map[c] = Engine.AttachClone(g, n);
			}
			foreach (Transform child in st.m_Children.ToArray())
				if (!child.m_Destroyed) CloneTree(child.m_GameObject, t, map);
			return g;
		}

		static bool Serialized(System.Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serialized(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
			if (t.Namespace == "UnityEngine") return t.IsValueType;
			return t.IsSerializable && !typeof(System.Delegate).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		static void CopyFields(object src, object dst, System.Type type, System.Type stop, Dictionary<Object, Object> map)
		{
			for (System.Type t = type; t != null && t != stop; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(kFields))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly && Serialized(f.FieldType))
						f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			System.Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (v is System.Array a)
			{
				System.Array n = System.Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList list)
			{
				IList n = (IList)System.Activator.CreateInstance(t);
				foreach (object e in list) n.Add(CopyValue(e, map));
				return n;
			}
			object inst = System.Activator.CreateInstance(t, true);
			CopyFields(v, inst, t, typeof(object), map);
			return inst;
		}
	}
}
