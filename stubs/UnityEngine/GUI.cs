// Stand-in for the engine's immediate-mode GUI: draws nothing; records what each frame's OnGUI drew, and answers the host's clicks, focus and typing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIRecord
	{
		public string kind;
		public string style;
		public string text;
		public string name;

		public override string ToString()
		{
			string s = kind + "[" + style + "] \"" + text + "\"";
			return string.IsNullOrEmpty(name) ? s : s + " #" + name;
		}
	}

	internal static class GUIState
	{
		internal static List<GUIRecord> drawn = new List<GUIRecord>();
		internal static List<GUIRecord> lastFrame = new List<GUIRecord>();
		internal static string click;
		internal static string focused = "";
		internal static string typed = "";
		internal static string nextName;
		internal static bool backspaceApplied;
		internal static Rect lastRect = new Rect(0, 0, 0, 0);
		internal static Vector2 scale = new Vector2(1f, 1f);
		internal static Vector2 pivot = new Vector2(0f, 0f);

		internal static void BeginFrame(Event e)
		{
			Event.current = e ?? new Event();
			drawn = new List<GUIRecord>();
			backspaceApplied = false;
			lastRect = new Rect(0, 0, 0, 0);
		}

		internal static void BeginCall()
		{
			GUI.color = Color.white;
			GUI.enabled = true;
			GUI.skin = null;
			scale = new Vector2(1f, 1f);
			pivot = new Vector2(0f, 0f);
			nextName = null;
		}

		internal static void EndFrame()
		{
			lastFrame = drawn;
			click = null;
			typed = "";
		}

		internal static void Reset()
		{
			drawn = new List<GUIRecord>();
			lastFrame = new List<GUIRecord>();
			click = null;
			focused = "";
			typed = "";
			Event.current = new Event();
			BeginCall();
			backspaceApplied = false;
			lastRect = new Rect(0, 0, 0, 0);
		}

		internal static string TexName(Texture t) { return t == null ? "" : (t.name ?? ""); }

		// Layout controls report an empty rect to GetLastRect.
		internal static Rect NoRect() { return new Rect(0, 0, 0, 0); }

		internal static void Add(string kind, GUIStyle style, string text, Rect rect)
		{
			string n = nextName;
			nextName = null;
			AddNamed(kind, style, text, n);
			lastRect = rect;
		}

		internal static void AddNamed(string kind, GUIStyle style, string text, string n)
		{
			drawn.Add(new GUIRecord { kind = kind, style = style != null && style.name != null ? style.name : kind, text = text ?? "", name = n });
		}

		internal static bool Clicked(string text)
		{
			if (!GUI.enabled || click == null || click != text) return false;
			click = null;
			return true;
		}

		internal static bool Button(string text, GUIStyle style, Rect rect)
		{
			Add("button", style, text, rect);
			return Clicked(text ?? "");
		}

		internal static string TextField(string text, int maxLength, Rect rect)
		{
			string n = nextName;
			text = text ?? "";
			if (!string.IsNullOrEmpty(n) && n == focused)
			{
				// A typed '\b' takes off the last character, as the Backspace key does.
				foreach (char c in typed) text = c != '\b' ? text + c : text.Length > 0 ? text.Substring(0, text.Length - 1) : text;
				typed = "";
				Event e = Event.current;
				if (e != null && e.isKey && e.keyCode == KeyCode.Backspace && !backspaceApplied)
				{
					backspaceApplied = true;
					if (text.Length > 0) text = text.Substring(0, text.Length - 1);
				}
			}
			if (maxLength > 0 && text.Length > maxLength) text = text.Substring(0, maxLength);
			Add("textfield", null, text, rect);
			return text;
		}
	}

	public class Event
	{
		public static Event current = new Event();
		public bool isKey;
		public KeyCode keyCode;
		public Vector2 mousePosition;

		/// <summary>
		/// Unity's Use marks the event as used; here it only clears isKey and keyCode.
		/// </summary>
		public void Use() { isKey = false; keyCode = KeyCode.None; }
	}

	public class GUIStyle
	{
		public string name;

		/// <summary>
		/// This makes a new style that holds only the name, unlike Unity, which looks the string up
		/// as a style in the current skin.
		/// </summary>
		public static implicit operator GUIStyle(string s) { return new GUIStyle { name = s }; }

		/// <summary>
		/// The size is 10 wide per character and 20 high, whatever the style or image. Unity
		/// measures the content with the style's font and padding.
		/// </summary>
		public Vector2 CalcSize(GUIContent content)
		{
			string t = content == null || content.text == null ? "" : content.text;
			return new Vector2(10f * t.Length, 20f);
		}
	}

	public class GUISkin : ScriptableObject
	{
		public GUIStyle GetStyle(string name) { return new GUIStyle { name = name }; }
	}

	public class GUIContent
	{
		public string text;
		public Texture image;

		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
	}

	public class GUILayoutOption { }

	public static class GUI
	{
		public static Color color = Color.white;
		public static bool enabled = true;
		public static GUISkin skin;

		public static void SetNextControlName(string name) { GUIState.nextName = name; }
		public static void FocusControl(string name) { GUIState.focused = name ?? ""; }
		public static string GetNameOfFocusedControl() { return GUIState.focused; }

		public static bool Button(Rect position, string text) { return GUIState.Button(text, null, position); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return GUIState.Button(GUIState.TexName(image), style, position); }

		public static void Label(Rect position, string text) { GUIState.Add("label", null, text, position); }
		public static void Label(Rect position, string text, GUIStyle style) { GUIState.Add("label", style, text, position); }

		public static void DrawTexture(Rect position, Texture image) { GUIState.Add("texture", null, GUIState.TexName(image), position); }

		public static string TextField(Rect position, string text) { return GUIState.TextField(text, 0, position); }
		public static string TextField(Rect position, string text, int maxLength) { return GUIState.TextField(text, maxLength, position); }

		public static int Toolbar(Rect position, int selected, string[] texts, GUIStyle style)
		{
			string n = GUIState.nextName;
			GUIState.nextName = null;
			int result = selected;
			if (texts != null)
				for (int i = 0; i < texts.Length; i++)
				{
					GUIState.AddNamed("tab", style, texts[i], n);
					if (result == selected && GUIState.Clicked(texts[i] ?? "")) result = i;
				}
			GUIState.lastRect = position;
			return result;
		}
	}

	public static class GUILayout
	{
		/// <summary>
		/// The value passed in is dropped, so these options change nothing here; in Unity each
		/// option carries its value into layout.
		/// </summary>
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(); }

		public static bool Button(string text, params GUILayoutOption[] options) { return GUIState.Button(text, null, GUIState.NoRect()); }
		public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return GUIState.Button(GUIState.TexName(image), style, GUIState.NoRect()); }

		public static void Label(string text, params GUILayoutOption[] options) { GUIState.Add("label", null, text, GUIState.NoRect()); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUIState.Add("label", style, text, GUIState.NoRect()); }
		public static void Label(Texture image, params GUILayoutOption[] options) { GUIState.Add("label", null, GUIState.TexName(image), GUIState.NoRect()); }
		public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) { GUIState.Add("label", style, GUIState.TexName(image), GUIState.NoRect()); }

		public static string TextField(string text, params GUILayoutOption[] options) { return GUIState.TextField(text, 0, GUIState.NoRect()); }
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return GUIState.TextField(text, maxLength, GUIState.NoRect()); }

		/// <summary>
		/// The value comes back as given, with leftValue, rightValue and input ignored; in Unity
		/// the user can drag the slider to change it.
		/// </summary>
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
		{
			GUIState.Add("slider", null, value.ToString(System.Globalization.CultureInfo.InvariantCulture), GUIState.NoRect());
			return value;
		}

		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void FlexibleSpace() { }
		public static void Space(float pixels) { }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		/// <summary>
		/// The position comes back as passed in; Unity returns it moved when the user scrolls.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
	}

	public static class GUILayoutUtility
	{
		public static Rect GetLastRect()
		{
			Rect r = GUIState.lastRect;
			return new Rect(r.x, r.y, r.width, r.height);
		}
	}

	public static class GUIUtility
	{
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivot) { GUIState.scale = scale; GUIState.pivot = pivot; }
	}
}
