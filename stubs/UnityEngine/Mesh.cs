// Plain stand-in for the Unity engine: Mesh (arrays copied in and out as in Unity), MeshFilter (mesh makes an
// instance copy on first access), Material, Shader.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Mesh keeps each array privately and hands out copies both ways. MeshFilter copies the shared
	/// mesh on the first access to mesh, Shader is a name cache, and Material is a bag of
	/// properties.
	/// </summary>
	public class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0], m_Normals = new Vector3[0];
		Vector2[] m_Uv = new Vector2[0];
		Color[] m_Colors;
		Color32[] m_Colors32;
		int[] m_Triangles = new int[0];
		BoneWeight[] m_BoneWeights = new BoneWeight[0];
		Matrix4x4[] m_Bindposes = new Matrix4x4[0];
		public Bounds bounds;

		static T[] Copy<T>(T[] a) => a == null ? new T[0] : (T[])a.Clone();

		public Vector3[] vertices { get { return Copy(m_Vertices); } set { m_Vertices = Copy(value); } }
		public Vector3[] normals { get { return Copy(m_Normals); } set { m_Normals = Copy(value); } }
		public Vector2[] uv { get { return Copy(m_Uv); } set { m_Uv = Copy(value); } }
		public Color[] colors
		{
			get { return m_Colors != null ? Copy(m_Colors) : m_Colors32 != null ? System.Array.ConvertAll(m_Colors32, c => (Color)c) : new Color[0]; }
			set { m_Colors = Copy(value); m_Colors32 = null; }
		}
		public Color32[] colors32
		{
			get { return m_Colors32 != null ? Copy(m_Colors32) : m_Colors != null ? System.Array.ConvertAll(m_Colors, c => (Color32)c) : new Color32[0]; }
			set { m_Colors32 = Copy(value); m_Colors = null; }
		}
		/// <summary>
		/// Any index is stored here, whereas Unity rejects triangles that point past the vertex
		/// count and logs an error.
		/// </summary>
		public int[] triangles { get { return Copy(m_Triangles); } set { m_Triangles = Copy(value); RecalculateBounds(); } }
		public BoneWeight[] boneWeights { get { return Copy(m_BoneWeights); } set { m_BoneWeights = Copy(value); } }
		public Matrix4x4[] bindposes { get { return Copy(m_Bindposes); } set { m_Bindposes = Copy(value); } }
		public int vertexCount => m_Vertices.Length;

		public void Clear()
		{
			m_Vertices = new Vector3[0]; m_Normals = new Vector3[0]; m_Uv = new Vector2[0];
			m_Colors = null; m_Colors32 = null; m_Triangles = new int[0]; m_BoneWeights = new BoneWeight[0];
			bounds = new Bounds();
		}
		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
			bounds = b;
		}
		// Area-weighted face normals summed per vertex.
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[m_Vertices.Length];
			for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
			{
				int a = m_Triangles[i], b = m_Triangles[i + 1], c = m_Triangles[i + 2];
				if (a >= n.Length || b >= n.Length || c >= n.Length) continue;
				Vector3 f = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
				n[a] += f; n[b] += f; n[c] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			m_Normals = n;
		}
		/// <summary>
		/// Does nothing here; Unity reorders the mesh data for rendering.
		/// </summary>
		public void Optimize() { }

		internal override Object CloneAsset()
		{
			Mesh m = (Mesh)Copy();
			m.m_Vertices = Copy(m_Vertices); m.m_Normals = Copy(m_Normals);
			m.m_Uv = Copy(m_Uv); m.m_Triangles = Copy(m_Triangles);
			m.m_BoneWeights = Copy(m_BoneWeights); m.m_Bindposes = Copy(m_Bindposes);
			m.m_Colors = m_Colors == null ? null : Copy(m_Colors);
			m.m_Colors32 = m_Colors32 == null ? null : Copy(m_Colors32);
			return m;
		}
	}

	public class MeshFilter : Component
	{
		Mesh m_Mesh;
		bool m_Instanced;

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; m_Instanced = false; } }
		// The first access gives this filter its own copy of the shared mesh (or a new mesh), as in Unity.
		public Mesh mesh
		{
			get
			{
				if (m_Instanced && m_Mesh != null) return m_Mesh;
				if (m_Mesh == null) m_Mesh = new Mesh();
				else { Mesh copy = (Mesh)m_Mesh.CloneAsset(); copy.name = m_Mesh.name + " Instance"; m_Mesh = copy; }
				m_Instanced = true;
				return m_Mesh;
			}
			set { m_Mesh = value; m_Instanced = true; }
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			// Any name gives a shader, made and cached on its first request, whereas Unity returns
			// null for a shader it cannot find.
			if (!s_Shaders.TryGetValue(name, out Shader s) || s == null) s_Shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	// Keeps its properties; nothing is drawn.
	public class Material : Object
	{
		Dictionary<string, object> m_Props = new Dictionary<string, object>();
		public Shader shader;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			m_Props = new Dictionary<string, object>(source.m_Props);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		T Get<T>(string name, T fallback) => m_Props.TryGetValue(name, out object v) && v is T t ? t : fallback;
		public void SetColor(string propertyName, Color color) => m_Props[propertyName] = color;
		public Color GetColor(string propertyName) => Get(propertyName, propertyName == "_Color" ? Color.white : Color.clear);
		public void SetMatrix(string propertyName, Matrix4x4 matrix) => m_Props[propertyName] = matrix;
		public void SetTexture(string propertyName, Texture texture) => m_Props[propertyName] = texture;
		public Texture GetTexture(string propertyName) => Get<Texture>(propertyName, null);
		/// <summary>
		/// Always reports success and draws nothing, unlike Unity, which activates the pass.
		/// </summary>
		public bool SetPass(int pass) => true;

		internal override Object CloneAsset() => new Material(this);
	}
}
