// Stand-in for Unity's immediate-mode GUI: GUI, GUIStyle, Event. Nothing is rendered; what a
// Repaint pass draws is kept in Host.screen, and buttons answer the mouse events the host sends.

namespace UnityEngine
{
	public enum EventType { MouseDown, MouseUp, Repaint }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum TextAnchor { UpperLeft }

	public class Event
	{
		public static Event current;
		public EventType type;
		public Vector2 mousePosition;
		public int button;
		public bool isMouse => type != EventType.Repaint;
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;
	}

	public static class GUI
	{
		// One thing drawn on the screen, its rect in screen coordinates (y down).
		public struct Drawn
		{
			public string kind, text;
			public Rect rect;
			public Texture image;
			public override string ToString() => $"{kind} {(image ? image.name : text)} {rect}";
		}

		public delegate void WindowFunction(int id);
		public static GUISkin skin;
		static Vector2 origin;

		static void Draw(string kind, Rect r, string text, Texture image = null)
		{
			if (Event.current.type == EventType.Repaint)
				Host.screen.Add(new Drawn { kind = kind, text = text, image = image, rect = new Rect(r.x + origin.x, r.y + origin.y, r.width, r.height) });
		}

		public static void Label(Rect position, string text, GUIStyle style = null) => Draw("Label", position, text);
		public static void DrawTexture(Rect position, Texture image) => Draw("Texture", position, null, image);
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) => Draw("Texture", position, null, image);

		public static bool Button(Rect position, string text)
		{
			Draw("Button", position, text);
			return Event.current.type == EventType.MouseUp && position.Contains(Event.current.mousePosition);
		}

		// Calls the window's function with the mouse position made relative to the window.
		public static Rect Window(int id, Rect rect, WindowFunction func, string text)
		{
			Draw("Window", rect, text);
			Vector2 mouse = Event.current.mousePosition;
			Event.current.mousePosition = mouse - new Vector2(rect.x, rect.y);
			origin = new Vector2(rect.x, rect.y);
			try
			{
				func(id);
			}
			finally
			{
				origin = new Vector2();
				Event.current.mousePosition = mouse;
			}
			return rect;
		}
	}
}
