// Plain stand-in for the Unity engine: GUI (a button is pressed when the host clicked its label), GUITexture/GUIText
// screen rectangles, GL (draws nothing).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		static readonly List<string> s_Pending = new List<string>(), s_Clicks = new List<string>();
		public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
		public static int depth;
		public static bool enabled = true;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		internal static void Click(string label) => s_Pending.Add(label);
		internal static void BeginFrame() { s_Clicks.Clear(); s_Clicks.AddRange(s_Pending); s_Pending.Clear(); }
		internal static void EndFrame() => s_Clicks.Clear();
		internal static void Clear() { s_Pending.Clear(); s_Clicks.Clear(); }

		// True once in the frame after Host.Click(text).
		public static bool Button(Rect position, string text) => s_Clicks.Remove(text);
		public static bool Button(Rect position, Texture image) => image != null && s_Clicks.Remove(image.name);
		public static void Label(Rect position, string text) { }
		public static void Box(Rect position, string text) { }
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public class GUIElement : Behaviour
	{
		public virtual Rect GetScreenRect() => new Rect(transform.position.x * Screen.width, transform.position.y * Screen.height, 0f, 0f);
		public Rect GetScreenRect(Camera camera) => GetScreenRect();
		public bool HitTest(Vector3 screenPosition) => GetScreenRect().Contains(screenPosition);
		public bool HitTest(Vector3 screenPosition, Camera camera) => HitTest(screenPosition);
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		// Unity 4 with scale 0: the position's x/y as a fraction of the screen, plus the pixel inset.
		public override Rect GetScreenRect()
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public int fontSize;
		public float lineSpacing = 1f;
		public Vector2 pixelOffset;
		public Color color = Color.white;
	}

	public static class GL
	{
		public const int TRIANGLES = 4, TRIANGLE_STRIP = 5, QUADS = 7, LINES = 1;
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadPixelMatrix() { }
		public static void LoadPixelMatrix(float left, float right, float bottom, float top) { }
		public static void LoadOrtho() { }
		public static void LoadIdentity() { }
		public static void MultMatrix(Matrix4x4 mat) { }
		public static void Viewport(Rect pixelRect) { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Vertex3(float x, float y, float z) { }
		public static void Vertex(Vector3 v) { }
		public static void Color(Color c) { }
		public static void TexCoord2(float x, float y) { }
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
	}
}
