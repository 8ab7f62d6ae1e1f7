// Plain stand-in for the Unity engine: renderers (material gives a per-renderer copy, as in Unity), LineRenderer and
// ParticleSystem as value holders. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Renderer gives each renderer its own material copies, as Unity does, and bounds boxes the
	/// eight transformed corners of the mesh bounds.
	/// </summary>
	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];
		List<Material> m_Own = new List<Material>();
		public bool enabled = true, castShadows = true, receiveShadows = true;

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
		}
		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}
		public Material material
		{
			get
			{
				if (m_Materials.Length == 0) m_Materials = new Material[] { new Material((Shader)null) { name = "Default-Diffuse" } };
				return Own(0);
			}
			set { sharedMaterial = value; m_Own.Add(value); }
		}
		public Material[] materials
		{
			get
			{
				for (int i = 0; i < m_Materials.Length; i++) Own(i);
				return (Material[])m_Materials.Clone();
			}
			set { sharedMaterials = value; m_Own.AddRange(m_Materials); }
		}
		Material Own(int i)
		{
			Material m = m_Materials[i];
			if (m != null && !m_Own.Contains(m))
			{
				m = new Material(m) { name = m.name + " (Instance)" };
				m_Materials[i] = m;
				m_Own.Add(m);
			}
			return m;
		}

		// World box around the mesh bounds (a point at the position when there is no mesh).
		public Bounds bounds
		{
			get
			{
				Mesh mesh = this is SkinnedMeshRenderer s ? s.sharedMesh : GetComponent<MeshFilter>()?.sharedMesh;
				if (mesh == null) return new Bounds(transform.position, Vector3.zero);
				Bounds local = mesh.bounds;
				Vector3 e = local.extents;
				Bounds b = new Bounds(transform.TransformPoint(local.center - e), Vector3.zero);
				for (int i = 1; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(local.center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
				return b;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones = new Transform[0];
		public SkinQuality quality;
		public bool updateWhenOffscreen;
	}

	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[0];

		public void SetVertexCount(int count) => System.Array.Resize(ref m_Positions, count);
		public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
	}

	// Keeps its settings and whether it plays; emits nothing.
	public class ParticleSystem : Component
	{
		public float emissionRate = 10f;
		public Color startColor = Color.white;
		public bool playOnAwake = true;
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		/// <summary>
		/// Adds no particles, unlike Unity's Emit.
		/// </summary>
		public void Emit(int count) { }

		internal override void DoEnable() { if (playOnAwake) Play(); }
	}
}
