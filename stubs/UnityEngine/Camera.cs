// Plain stand-in for the Unity engine: Camera (perspective screen and world conversions, Render -> OnPostRender).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0.02f);
		float m_Aspect = -1f;


		// The first enabled camera tagged MainCamera on an active object.
		public static Camera main
		{
			get
			{
				foreach (Camera cam in Engine.cameras)
					if (!cam.m_Destroyed && cam.m_EnableSent && cam.gameObject.tag == "MainCamera") return cam;
				return null;
			}
		}

		float TargetWidth => targetTexture != null ? targetTexture.width : Screen.width;
		float TargetHeight => targetTexture != null ? targetTexture.height : Screen.height;
		Rect pixelRect => new Rect(rect.x * TargetWidth, rect.y * TargetHeight, rect.width * TargetWidth, rect.height * TargetHeight);
		public float aspect { get { return m_Aspect > 0f ? m_Aspect : pixelRect.width / pixelRect.height; } set { m_Aspect = value; } }

		// Fills the target texture with the background colour (nothing else is drawn) and sends OnPostRender.
		public void Render()
		{
			if (targetTexture != null && (clearFlags == CameraClearFlags.Skybox || clearFlags == CameraClearFlags.SolidColor))
				targetTexture.Fill(backgroundColor);
			Engine.SendToEnabled(gameObject, "OnPostRender");
		}

		// Camera-space point (x right, y up, z forward) for a viewport point at distance z.
		Vector3 ViewportToLocal(Vector3 v)
		{
			// Perspective only: this stub has no orthographic mode, which Unity cameras offer.
			float x = v.x * 2f - 1f, y = v.y * 2f - 1f;
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(x * h * aspect * v.z, y * h * v.z, v.z);
		}

		Vector3 ViewportToWorldPoint(Vector3 position) => transform.position + transform.rotation * ViewportToLocal(position);
		Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3((l.x / (l.z * h * aspect) + 1f) * 0.5f, (l.y / (l.z * h) + 1f) * 0.5f, l.z);
		}
		Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(near, near - transform.position);
		}

		Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
		}
		Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}
		public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));
		public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));
		public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));
	}

	public class AudioListener : Behaviour
	{
		static float s_Volume = 1f;
		public static float volume { get { return s_Volume; } set { s_Volume = Mathf.Clamp01(value); } }
	}
}
