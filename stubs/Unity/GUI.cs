// Stand-in for the Unity engine (not Unity's code): immediate-mode GUI. Nothing is rendered: every
// control drawn in a frame is recorded (Host.drawn), and the host's clicks and slides are answered.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TextAnchor { MiddleCenter }
	public enum FontStyle { Bold }
	public enum ScaleMode { StretchToFill, ScaleToFit }

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public string name = "";
		public int fontSize;
		public TextAnchor alignment;
		public FontStyle fontStyle;
		public GUIStyleState normal = new GUIStyleState();
		public Vector2 contentOffset;
		public float fixedHeight, fixedWidth;

		public GUIStyle(string name) { this.name = name; }

		/// <summary>A style named by a string is looked up in the current skin; an unknown name is a blank style.</summary>
		public static implicit operator GUIStyle(string name)
		{
			return GUI.skin != null ? GUI.skin.GetStyle(name) : new GUIStyle(name);
		}
	}

	public class GUISkin : ScriptableObject
	{
		public GUIStyle label = new GUIStyle("label");
		public GUIStyle horizontalSlider = new GUIStyle("horizontalslider");
		public GUIStyle horizontalSliderThumb = new GUIStyle("horizontalsliderthumb");
		public GUIStyle[] customStyles = new GUIStyle[0];

		public GUIStyle GetStyle(string styleName)
		{
			return customStyles.FirstOrDefault(s => s.name == styleName) ?? new GUIStyle(styleName);
		}
	}

	public class GUILayoutOption { }

	public enum EventType { Repaint }

	/// <summary>The GUI event being handled: the stand-in calls OnGUI once a frame, as its repaint.</summary>
	public class Event
	{
		public static Event current = new Event();
		public EventType type = EventType.Repaint;
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static GUISkin skin;
		public static int depth;
		static string click;
		static int clickIndex, seen;
		static float? slide;

		/// <summary>For the host: the index-th button drawn with this style in the next frame is pressed.</summary>
		public static void QueueClick(string style, int index = 1)
		{
			Host.Queue("click", () =>
			{
				click = style;
				clickIndex = index;
				seen = 0;
			});
		}

		/// <summary>For the host: the next slider drawn in the next frame takes this value.</summary>
		public static void QueueSlide(float value) { Host.Queue("slide", () => slide = value); }

		internal static void EndFrame()
		{
			click = null;
			slide = null;
		}

		internal static void Record(string kind, GUIStyle style, string text, Rect? rect)
		{
			Host.drawn.Add(new Host.Drawn { kind = kind, style = style == null ? "" : style.name, text = text, rect = rect, color = color });
		}

		internal static bool Pressed(GUIStyle style)
		{
			if (click == null || style.name != click || ++seen != clickIndex) return false;
			click = null;
			return true;
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Record("Button", style, text, position);
			return Pressed(style);
		}

		public static void Box(Rect position, string text, GUIStyle style) { Record("Box", style, text, position); }
		public static void Label(Rect position, string text) { Record("Label", skin != null ? skin.label : new GUIStyle("label"), text, position); }

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			Record("Texture", new GUIStyle(image == null ? "" : image.name), null, position);
		}

		internal static float Slider(float value, float left, float right)
		{
			Record("Slider", null, value.ToString("0.##"), null);
			if (slide == null) return value;
			value = Mathf.Clamp(slide.Value, left, right);
			slide = null;
			return value;
		}
	}

	public static class GUILayout
	{
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.Record("Button", style, text, null);
			return GUI.Pressed(style);
		}

		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Record("Box", style, text, null); }

		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
		{
			return GUI.Slider(value, leftValue, rightValue);
		}

		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static void Space(float pixels) { }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
	}
}
