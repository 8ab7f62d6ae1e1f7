// Plain stand-in for the Unity engine: renderers (material gives a per-renderer copy, as in Unity), LineRenderer and
// ParticleSystem as value holders. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];
		List<Material> m_Own = new List<Material>();
		public bool enabled = true, castShadows = true, receiveShadows = true;
		public int lightmapIndex = -1, sortingOrder;
		public bool isVisible => enabled && m_GameObject.activeInHierarchy;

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

		internal override void CopyInternals()
		{
			m_Materials = (Material[])m_Materials.Clone();
			m_Own = new List<Material>();
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones = new Transform[0];
		public SkinQuality quality;
		public bool updateWhenOffscreen;
		public Bounds localBounds;
	}

	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[0];
		public bool useWorldSpace = true;
		internal float m_StartWidth = 1f, m_EndWidth = 1f;
		internal Color m_StartColor = Color.white, m_EndColor = Color.white;

		public void SetVertexCount(int count) => System.Array.Resize(ref m_Positions, count);
		public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
		public void SetWidth(float start, float end) { m_StartWidth = start; m_EndWidth = end; }
		public void SetColors(Color start, Color end) { m_StartColor = start; m_EndColor = end; }
		internal override void CopyInternals() { base.CopyInternals(); m_Positions = (Vector3[])m_Positions.Clone(); }
	}

	// Keeps its settings and whether it plays; emits nothing.
	public class ParticleSystem : Component
	{
		bool m_Playing, m_Paused;
		public float emissionRate = 10f, startLifetime = 5f, startSpeed = 5f, startSize = 1f, startRotation, gravityModifier, duration = 5f, time, playbackSpeed = 1f;
		public Color startColor = Color.white;
		public bool enableEmission = true, loop = true, playOnAwake = true;
		public int maxParticles = 1000;
		public int particleCount => 0;
		public bool isPlaying => m_Playing && !m_Paused;
		public bool isPaused => m_Paused;
		public bool isStopped => !m_Playing;

		public void Play() { m_Playing = true; m_Paused = false; }
		public void Play(bool withChildren) => Play();
		public void Stop() { m_Playing = m_Paused = false; }
		public void Stop(bool withChildren) => Stop();
		public void Pause() { if (m_Playing) m_Paused = true; }
		public void Pause(bool withChildren) => Pause();
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Emit(int count) { }

		internal override void DoEnable() { if (playOnAwake) Play(); }
	}
}
