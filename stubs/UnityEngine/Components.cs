// Stand-in for the engine's components and services (cameras, animation, sound, particles,
// rendering state, time, input, application, resources, preferences), written from what the
// game's scripts call. State only: nothing is drawn or heard; played clips are recorded in Host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
	}
	public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }
	public enum AnimationBlendMode { Blend, Additive }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum RuntimePlatform { WindowsWebPlayer, WindowsPlayer, LinuxPlayer, Android }

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float time { get { return Engine.time; } }
		public static float deltaTime { get { return Engine.deltaTime; } }
		public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value; } }
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 1024x768 in this stub, unlike Unity, which reports the size of the
		/// actual window or screen.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
		internal static HashSet<int> buttons = new HashSet<int>(), buttonsBefore = new HashSet<int>(), buttonsPressed = new HashSet<int>();
		internal static Vector2 mouse;
		internal static Touch[] touchList = new Touch[0];

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !before.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && before.Contains(key); }
		public static bool GetMouseButton(int button) { return buttons.Contains(button); }
		public static bool GetMouseButtonDown(int button) { return buttons.Contains(button) && !buttonsBefore.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return !buttons.Contains(button) && buttonsBefore.Contains(button); }
		public static Vector3 mousePosition { get { return mouse; } }
		public static Touch[] touches { get { return touchList; } }

		internal static Event KeyEvent()
		{
			KeyCode down = held.FirstOrDefault(k => !before.Contains(k));
			return new Event { isKey = down != KeyCode.None, keyCode = down, mousePosition = new Vector2(mouse.x, Screen.height - mouse.y) };
		}

		internal static void EndFrame()
		{
			before = new HashSet<KeyCode>(held);
			held.ExceptWith(pressed);
			pressed.Clear();
			buttonsBefore = new HashSet<int>(buttons);
			buttons.ExceptWith(buttonsPressed);
			buttonsPressed.Clear();
		}

		internal static void Reset()
		{
			held.Clear(); before.Clear(); pressed.Clear(); buttons.Clear(); buttonsBefore.Clear(); buttonsPressed.Clear();
			mouse = Vector2.zero;
			touchList = new Touch[0];
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); Host.Errors.Add(message + string.Empty); }
		/// <summary>
		/// DrawRay draws nothing in this stub; Unity shows the ray in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static RuntimePlatform platform { get { return Engine.platform; } }
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }
		public static void LoadLevel(string name) { Engine.RequestLoad(Engine.SceneIndex(name)); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoad(Engine.SceneIndex(name)); }
		public static void ExternalCall(string functionName, params object[] args) { Engine.externalCall?.Invoke(functionName, args); }
	}

	public static class Resources
	{
		/// <summary>
		/// Load looks only in the table filled by Host.RegisterAsset, unlike Unity, which loads
		/// from the project's Resources folders.
		/// </summary>
		public static Object Load(string path) { return Engine.assets.TryGetValue(path, out Object o) ? o : null; }
		public static Object Load(string path, Type type) { Object o = Load(path); return type.IsInstanceOfType(o) ? o : null; }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// The values are held in memory and emptied by Engine.Reset, unlike Unity, where
		/// PlayerPrefs persist between runs.
		/// </summary>
		static Dictionary<string, string> values = new Dictionary<string, string>();
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static string GetString(string key) { return values.TryGetValue(key, out string v) ? v : string.Empty; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public class Texture : Object
	{
		public int width = 64, height = 64;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// SetPixel and Apply change nothing in this stub, unlike Unity, where they write the
		/// texture's pixels and upload them.
		/// </summary>
		public void SetPixel(int x, int y, Color color) { }
		public void Apply() { }
	}

	public class AudioClip : Object { }

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
		public Material(string shaderSource) { }
		public void SetTexture(string propertyName, Texture texture) { }
		public void SetColor(string propertyName, Color color) { }
		public bool SetPass(int pass) { return true; }
	}

	public static class GL
	{
		public const int QUADS = 7;
		/// <summary>
		/// Every GL call is empty here, whereas Unity performs immediate-mode drawing with them.
		/// </summary>
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void Viewport(Rect pixelRect) { }
		public static void LoadOrtho() { }
		public static void LoadIdentity() { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void TexCoord2(float x, float y) { }
		public static void Vertex3(float x, float y, float z) { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		public Material material { get { return mat ?? (mat = new Material(string.Empty)); } set { mat = value; } }
	}
	public class MeshRenderer : Renderer { }

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class ParticleSystem : Component
	{
		public float duration = 5f;
		[NonSerialized] float playedAt = float.NegativeInfinity;
		public bool isPlaying { get { return Engine.time < playedAt + duration; } }
		public void Play() { playedAt = Engine.time; }
		public void Stop() { playedAt = float.NegativeInfinity; }
	}

	public class AudioListener : Behaviour { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		[NonSerialized] bool playing;
		/// <summary>
		/// isPlaying stays true after Play until Stop is called, unlike Unity, where it turns false
		/// once a non-looping clip ends.
		/// </summary>
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; Record(clip); }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip) { Record(clip); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Record(clip); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { Record(clip); }
		static void Record(AudioClip clip) { if (clip != null) Host.Sounds.Add(clip.name); }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		public static Camera main
		{
			get
			{
				return Engine.objects.Where(g => g.CompareTag("MainCamera") && g.activeInHierarchy)
					.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }

		float Tan { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		public Ray ScreenPointToRay(Vector3 position)
		{
			Rect p = pixelRect;
			float x = (position.x - p.x) / p.width * 2f - 1f, y = (position.y - p.y) / p.height * 2f - 1f;
			Vector3 local = new Vector3(x * Tan * p.width / p.height, y * Tan, 1f);
			return new Ray(transform.position, transform.TransformDirection(local));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float x = local.x / (local.z * Tan * p.width / p.height), y = local.y / (local.z * Tan);
			return new Vector3((x + 1f) * 0.5f * p.width + p.x, (y + 1f) * 0.5f * p.height + p.y, local.z);
		}
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1f, length = 1f, time;
		public WrapMode wrapMode;
		public int layer;
		public AnimationBlendMode blendMode;
		public bool enabled;
		public float normalizedSpeed { get { return speed / length; } set { speed = value * length; } }
	}

	public class Animation : Behaviour
	{
		[NonSerialized] Dictionary<string, AnimationState> states;

		public AnimationState this[string name]
		{
			get
			{
				if (states == null) states = new Dictionary<string, AnimationState>();
				if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name };
				return s;
			}
		}
		IEnumerable<AnimationState> All { get { return states == null ? Enumerable.Empty<AnimationState>() : states.Values; } }

		public bool isPlaying { get { return All.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { return this[name].enabled; }
		public bool Play(string name)
		{
			AnimationState state = this[name];
			foreach (AnimationState s in All.Where(s => s.layer == state.layer && s != state)) s.enabled = false;
			if (!state.enabled) state.time = 0f;
			state.enabled = true;
			return true;
		}
		/// <summary>
		/// CrossFade does no blending here and jumps straight to Play, whereas Unity fades the clip
		/// in over the fade length.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void Stop() { foreach (AnimationState s in All) { s.enabled = false; s.time = 0f; } }
		public void Stop(string name) { this[name].enabled = false; this[name].time = 0f; }
		public void Sample() { }

		internal static void Advance()
		{
			foreach (Animation a in Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Animation>()).ToList())
				foreach (AnimationState s in a.All.Where(s => s.enabled && a.enabled))
				{
					s.time += Engine.deltaTime * s.speed;
					if ((s.wrapMode == WrapMode.Default || s.wrapMode == WrapMode.Once) && s.time >= s.length) { s.enabled = false; s.time = 0f; }
				}
		}
	}
}
