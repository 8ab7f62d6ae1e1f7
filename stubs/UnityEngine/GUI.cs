// Plain stand-in for the Unity engine: GUI (a button is pressed when the host clicked its label), GUITexture/GUIText
// screen rectangles, GL (draws nothing).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		static readonly List<string> s_Pending = new List<string>(), s_Clicks = new List<string>();

		internal static void Click(string label) => s_Pending.Add(label);
		internal static void BeginFrame() { s_Clicks.Clear(); s_Clicks.AddRange(s_Pending); s_Pending.Clear(); }
		internal static void EndFrame() => s_Clicks.Clear();
		internal static void Clear() { s_Pending.Clear(); s_Clicks.Clear(); }

		// True once in the frame after Host.Click(text).
		public static bool Button(Rect position, string text) => s_Clicks.Remove(text);
	}

	public class GUIElement : Behaviour
	{
		public virtual Rect GetScreenRect() => new Rect(transform.position.x * Screen.width, transform.position.y * Screen.height, 0f, 0f);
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
	}

	public static class GL
	{
		public const int QUADS = 7;
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadPixelMatrix() { }
		public static void Viewport(Rect pixelRect) { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Vertex3(float x, float y, float z) { }
	}
}
