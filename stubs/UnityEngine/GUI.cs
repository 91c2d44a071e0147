// Stands in for the engine's immediate-mode GUI: GUI, GUISkin, GUIStyle, GUIContent and textures. Nothing is
// painted; every control drawn is recorded (Engine.Drawn), and clicks and typed text from the host are handed
// to the controls as the engine would.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum ImagePosition { ImageLeft, ImageAbove, ImageOnly, TextOnly }
	public enum TextClipping { Overflow, Clip }

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Font : Object
	{
	}

	[Serializable]
	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	[Serializable]
	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public GUIStyleState focused = new GUIStyleState();
		public GUIStyleState onNormal = new GUIStyleState();
		public GUIStyleState onHover = new GUIStyleState();
		public GUIStyleState onActive = new GUIStyleState();
		public GUIStyleState onFocused = new GUIStyleState();
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;
		public bool richText = true;
		public TextClipping clipping;
		public ImagePosition imagePosition;
		public Vector2 contentOffset;
		public float fixedWidth;
		public float fixedHeight;
		public bool stretchWidth = true;
		public bool stretchHeight;

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			normal = other.normal;
			hover = other.hover;
			active = other.active;
			focused = other.focused;
			onNormal = other.onNormal;
			onHover = other.onHover;
			onActive = other.onActive;
			onFocused = other.onFocused;
			font = other.font;
			fontSize = other.fontSize;
			fontStyle = other.fontStyle;
			alignment = other.alignment;
			wordWrap = other.wordWrap;
			richText = other.richText;
			clipping = other.clipping;
			imagePosition = other.imagePosition;
			contentOffset = other.contentOffset;
			fixedWidth = other.fixedWidth;
			fixedHeight = other.fixedHeight;
			stretchWidth = other.stretchWidth;
			stretchHeight = other.stretchHeight;
		}

		public static GUIStyle none { get { return new GUIStyle(); } }

		public static implicit operator GUIStyle(string str)
		{
			return GUI.skin.GetStyle(str);
		}
	}

	public class GUISkin : ScriptableObject
	{
		public Font font;
		public GUIStyle box = new GUIStyle { name = "box" };
		public GUIStyle button = new GUIStyle { name = "button" };
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle textField = new GUIStyle { name = "textfield" };
		public GUIStyle textArea = new GUIStyle { name = "textarea" };
		public GUIStyle toggle = new GUIStyle { name = "toggle" };
		public GUIStyle window = new GUIStyle { name = "window" };
		public GUIStyle horizontalSlider = new GUIStyle { name = "horizontalslider" };
		public GUIStyle horizontalSliderThumb = new GUIStyle { name = "horizontalsliderthumb" };
		public GUIStyle verticalSlider = new GUIStyle { name = "verticalslider" };
		public GUIStyle verticalSliderThumb = new GUIStyle { name = "verticalsliderthumb" };
		public GUIStyle horizontalScrollbar = new GUIStyle { name = "horizontalscrollbar" };
		public GUIStyle verticalScrollbar = new GUIStyle { name = "verticalscrollbar" };
		public GUIStyle scrollView = new GUIStyle { name = "scrollview" };
		public GUIStyle[] customStyles = new GUIStyle[0];

		GUIStyle[] BuiltIn()
		{
			return new[] { box, button, label, textField, textArea, toggle, window, horizontalSlider, horizontalSliderThumb,
				verticalSlider, verticalSliderThumb, horizontalScrollbar, verticalScrollbar, scrollView };
		}

		public GUIStyle FindStyle(string styleName)
		{
			foreach (GUIStyle s in BuiltIn())
			{
				if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase))
					return s;
			}
			foreach (GUIStyle s in customStyles ?? new GUIStyle[0])
			{
				if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase))
					return s;
			}
			return null;
		}

		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle s = FindStyle(styleName);
			if (s == null)
			{
				Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "'");
				return GUIStyle.none;
			}
			return s;
		}
	}

	[Serializable]
	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public string tooltip = "";

		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
		public GUIContent(Texture image, string tooltip) { this.image = image; this.tooltip = tooltip; }
		public GUIContent(string text, Texture image, string tooltip) { this.text = text; this.image = image; this.tooltip = tooltip; }
		public GUIContent(GUIContent src) { text = src.text; image = src.image; tooltip = src.tooltip; }

		public static GUIContent none { get { return new GUIContent(); } }
	}

	public static class GUI
	{
		static GUISkin s_skin;
		static GUISkin s_default;

		public static Color color = Color.white;
		public static Color backgroundColor = Color.white;
		public static Color contentColor = Color.white;
		public static bool enabled = true;
		public static bool changed;
		public static int depth;
		public static string tooltip = "";

		// Host input and what this frame drew.
		internal static Vector2? pendingClick;
		internal static float pendingScroll;
		internal static string pendingType;
		internal static Vector2 mouse = new Vector2(-1, -1);
		internal static List<DrawnControl> drawn = new List<DrawnControl>();
		static Vector2? click;
		static float scroll;
		static string typed;
		static string focusKey;
		static string nextControlName;
		static int fieldOrdinal;
		static Vector2 offset;
		static Rect clip;
		static readonly Stack<Vector2> offsets = new Stack<Vector2>();
		static readonly Stack<Rect> clips = new Stack<Rect>();

		public static GUISkin skin
		{
			get
			{
				if (s_skin != null)
					return s_skin;
				if (s_default == null)
					s_default = ScriptableObject.CreateInstance<GUISkin>();
				return s_default;
			}
			set { s_skin = value; }
		}

		internal static void Reset()
		{
			s_skin = null;
			color = backgroundColor = contentColor = Color.white;
			enabled = true;
			changed = false;
			depth = 0;
			tooltip = "";
			pendingClick = null;
			pendingScroll = 0;
			pendingType = null;
			mouse = new Vector2(-1, -1);
			drawn = new List<DrawnControl>();
			focusKey = null;
			nextControlName = null;
		}

		internal static void BeginFrame()
		{
			drawn = new List<DrawnControl>();
			tooltip = "";
			fieldOrdinal = 0;
			click = pendingClick;
			pendingClick = null;
			scroll = pendingScroll;
			pendingScroll = 0;
			typed = pendingType;
			pendingType = null;
		}

		internal static void EndFrame()
		{
			typed = null;
			click = null;
		}

		// Each script's OnGUI starts with the default skin and state, as with the engine.
		internal static void BeginOnGUI()
		{
			s_skin = null;
			color = backgroundColor = contentColor = Color.white;
			enabled = true;
			changed = false;
			depth = 0;
			offset = Vector2.zero;
			clip = new Rect(-100000, -100000, 200000, 200000);
			offsets.Clear();
			clips.Clear();
			nextControlName = null;
		}

		static DrawnControl Record(string kind, Rect position, GUIContent content, string value)
		{
			var control = new DrawnControl
			{
				Kind = kind,
				Rect = new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height),
				Text = content == null ? "" : content.text ?? "",
				Tooltip = content == null ? "" : content.tooltip ?? "",
				Enabled = enabled,
				Value = value,
				Name = nextControlName
			};
			nextControlName = null;
			if (control.Tooltip.Length > 0 && control.Rect.Contains(mouse) && clip.Contains(mouse))
				tooltip = control.Tooltip;
			drawn.Add(control);
			return control;
		}

		// The first enabled control under the click takes it; later ones don't see it.
		static bool TakeClick(DrawnControl control)
		{
			if (click == null || !control.Enabled || !control.Rect.Contains(click.Value) || !clip.Contains(click.Value))
				return false;
			click = null;
			return true;
		}

		static GUIContent Content(string text) { return new GUIContent(text); }

		static GUIContent Content(Texture image)
		{
			return new GUIContent(image) { text = image == null ? "" : image.name };
		}

		public static void Label(Rect position, string text) { Record("Label", position, Content(text), null); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, Content(text), null); }
		public static void Label(Rect position, GUIContent content) { Record("Label", position, content, null); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Record("Label", position, content, null); }
		public static void Label(Rect position, Texture image) { Record("Label", position, Content(image), null); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Record("Label", position, Content(image), null); }

		public static void Box(Rect position, string text) { Record("Box", position, Content(text), null); }
		public static void Box(Rect position, string text, GUIStyle style) { Record("Box", position, Content(text), null); }
		public static void Box(Rect position, GUIContent content) { Record("Box", position, content, null); }
		public static void Box(Rect position, GUIContent content, GUIStyle style) { Record("Box", position, content, null); }
		public static void Box(Rect position, Texture image) { Record("Box", position, Content(image), null); }
		public static void Box(Rect position, Texture image, GUIStyle style) { Record("Box", position, Content(image), null); }

		public static void DrawTexture(Rect position, Texture image) { Record("DrawTexture", position, Content(image), null); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { DrawTexture(position, image); }

		public static bool Button(Rect position, string text) { return Button(position, Content(text)); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, Content(text)); }
		public static bool Button(Rect position, Texture image) { return Button(position, Content(image)); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, Content(image)); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Button(position, content); }

		public static bool Button(Rect position, GUIContent content)
		{
			// A host click counts as press and release at once here, while Unity reports the
			// button only on release after a press on the same button.
			return TakeClick(Record("Button", position, content, null));
		}

		public static bool Toggle(Rect position, bool value, string text) { return Toggle(position, value, Content(text)); }
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Toggle(position, value, Content(text)); }
		public static bool Toggle(Rect position, bool value, Texture image) { return Toggle(position, value, Content(image)); }
		public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style) { return Toggle(position, value, content); }

		public static bool Toggle(Rect position, bool value, GUIContent content)
		{
			DrawnControl control = Record("Toggle", position, content, null);
			if (TakeClick(control))
			{
				value = !value;
				changed = true;
			}
			control.Value = value.ToString();
			return value;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			DrawnControl control = Record("HorizontalSlider", position, GUIContent.none, null);
			Vector2 at = click ?? Vector2.zero;
			// A click sets the value from where it lands; dragging the thumb, as Unity allows, has
			// no counterpart here.
			if (TakeClick(control))
			{
				float t = control.Rect.width > 0 ? Mathf.Clamp01((at.x - control.Rect.x) / control.Rect.width) : 0;
				value = leftValue + (rightValue - leftValue) * t;
				changed = true;
			}
			control.Value = value.ToString("0.###", CultureInfo.InvariantCulture);
			return value;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			return HorizontalSlider(position, value, leftValue, rightValue);
		}

		public static string TextField(Rect position, string text) { return Field("TextField", position, text, -1, (char)0); }
		public static string TextField(Rect position, string text, int maxLength) { return Field("TextField", position, text, maxLength, (char)0); }
		public static string TextField(Rect position, string text, GUIStyle style) { return Field("TextField", position, text, -1, (char)0); }
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return Field("TextField", position, text, maxLength, (char)0); }
		public static string PasswordField(Rect position, string password, char maskChar) { return Field("PasswordField", position, password, -1, maskChar); }
		public static string PasswordField(Rect position, string password, char maskChar, int maxLength) { return Field("PasswordField", position, password, maxLength, maskChar); }
		public static string PasswordField(Rect position, string password, char maskChar, GUIStyle style) { return Field("PasswordField", position, password, -1, maskChar); }
		public static string PasswordField(Rect position, string password, char maskChar, int maxLength, GUIStyle style) { return Field("PasswordField", position, password, maxLength, maskChar); }
		public static string TextArea(Rect position, string text) { return Field("TextArea", position, text, -1, (char)0); }
		public static string TextArea(Rect position, string text, int maxLength) { return Field("TextArea", position, text, maxLength, (char)0); }
		public static string TextArea(Rect position, string text, GUIStyle style) { return Field("TextArea", position, text, -1, (char)0); }
		public static string TextArea(Rect position, string text, int maxLength, GUIStyle style) { return Field("TextArea", position, text, maxLength, (char)0); }

		// A click on a field gives it the keyboard; typed text goes to the field that has it ('\b' deletes).
		static string Field(string kind, Rect position, string text, int maxLength, char mask)
		{
			string key = nextControlName != null ? "name:" + nextControlName : kind + "#" + fieldOrdinal;
			fieldOrdinal++;
			text = text ?? "";
			DrawnControl control = Record(kind, position, GUIContent.none, null);
			if (TakeClick(control))
				focusKey = key;
			control.Focused = focusKey == key;
			if (control.Focused && typed != null && control.Enabled)
			{
				foreach (char ch in typed)
				{
					if (ch == '\b')
					{
						if (text.Length > 0)
							text = text.Substring(0, text.Length - 1);
					}
					else if (maxLength < 0 || text.Length < maxLength)
						text += ch;
				}
				typed = null;
				changed = true;
			}
			string shown = mask == (char)0 ? text : new string(mask, text.Length);
			control.Text = shown;
			control.Value = shown;
			return text;
		}

		public static void SetNextControlName(string name)
		{
			nextControlName = name;
		}

		public static void FocusControl(string name)
		{
			focusKey = string.IsNullOrEmpty(name) ? null : "name:" + name;
		}

		// Content at (x, y) of viewRect shows at position + (x, y) - scrollPosition. The mouse wheel over the view
		// scrolls it (Engine.Scroll).
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			Rect abs = new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height);
			if (scroll != 0 && abs.Contains(mouse) && clip.Contains(mouse))
			{
				scrollPosition.y = Mathf.Clamp(scrollPosition.y + scroll, 0, Mathf.Max(0, viewRect.height - position.height));
				scroll = 0;
			}
			DrawnControl control = Record("ScrollView", position, GUIContent.none, null);
			control.Value = string.Format(CultureInfo.InvariantCulture, "{0:0},{1:0} of {2:0}x{3:0}", scrollPosition.x, scrollPosition.y, viewRect.width, viewRect.height);
			Push(abs, new Vector2(position.x - viewRect.x - scrollPosition.x, position.y - viewRect.y - scrollPosition.y));
			return scrollPosition;
		}

		/// <summary>
		/// Both flags are ignored here, while Unity uses them to show a scrollbar even when the
		/// content fits.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			return BeginScrollView(position, scrollPosition, viewRect);
		}

		public static void EndScrollView() { Pop(); }

		/// <summary>
		/// The argument is ignored here and the wheel is handled in BeginScrollView either way,
		/// unlike Unity, where false keeps the view from taking the scroll wheel.
		/// </summary>
		public static void EndScrollView(bool handleScrollWheel) { Pop(); }

		static void Push(Rect absolute, Vector2 shift)
		{
			offsets.Push(offset);
			clips.Push(clip);
			offset = new Vector2(offset.x + shift.x, offset.y + shift.y);
			float x = Math.Max(clip.xMin, absolute.xMin), y = Math.Max(clip.yMin, absolute.yMin);
			clip = new Rect(x, y, Math.Max(0, Math.Min(clip.xMax, absolute.xMax) - x), Math.Max(0, Math.Min(clip.yMax, absolute.yMax) - y));
		}

		static void Pop()
		{
			if (offsets.Count == 0)
				return;
			offset = offsets.Pop();
			clip = clips.Pop();
		}
	}
}
