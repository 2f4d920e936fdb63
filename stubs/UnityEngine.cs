// Stand-in for the Unity 4 engine, not the real one: what the scripts, the example and the tests call. Renderer
// parts do nothing; a parent's scale does not reach its children. Engine runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float magnitude { get { return Mathf.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : new Vector3(); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return a * (1 / d); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp(t, 0, 1); }
		public static float Angle(Vector3 from, Vector3 to) {
			Vector3 a = from.normalized, b = to.normalized;
			return (float)Math.Acos(Mathf.Clamp(a.x * b.x + a.y * b.y + a.z * b.z, -1, 1)) * Mathf.Rad2Deg;
		}
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			Vector3 a = axis.normalized * Mathf.Sin(angle * Mathf.Deg2Rad / 2);
			return new Quaternion(a.x, a.y, a.z, Mathf.Cos(angle * Mathf.Deg2Rad / 2));
		}
		public static Quaternion Euler(float x, float y, float z) {
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}
		public Vector3 eulerAngles {
			get {
				return new Vector3(Degrees(Math.Asin(Math.Max(-1, Math.Min(1, 2 * (w * x - y * z))))),
					Degrees(Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
					Degrees(Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
			}
		}
		static float Degrees(double radians) { return (float)(radians * Mathf.Rad2Deg + 360) % 360; }
		internal Quaternion Inverse() { return new Quaternion(-x, -y, -z, w); }
		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * q.Inverse();
			return new Vector3(r.x, r.y, r.z);
		}
	}

	public static class Mathf {
		public const float PI = (float)Math.PI, Deg2Rad = PI / 180, Rad2Deg = 180 / PI;
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
		public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static float value { get { return (float)random.NextDouble(); } }
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}

	/// <summary>
	/// Ignores all four channels; Unity's Color stores them.
	/// </summary>
	public struct Color { public Color(float r, float g, float b, float a) {} }

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Keyframe {
		public float value;
		/// <summary>
		/// The time argument is dropped; Unity's Keyframe keeps it.
		/// </summary>
		public Keyframe(float time, float value) { this.value = value; }
	}

	public class AnimationCurve {
		Keyframe[] k;
		public AnimationCurve(params Keyframe[] keys) { k = keys; }
		public Keyframe[] keys { get { return (Keyframe[])k.Clone(); } set { k = (Keyframe[])value.Clone(); } }
	}

	public class HideInInspector : Attribute {}

	public class Object {
		public string name;
		public static GameObject Instantiate(GameObject original) {
			GameObject g = new GameObject(original.name + "(Clone)");
			g.transform.position = original.transform.position;
			g.transform.rotation = original.transform.rotation;
			g.transform.localScale = original.transform.localScale;
			// Only the original's own components are copied, by a shallow MemberwiseClone; Unity's
			// Instantiate also copies the children.
			foreach (Component c in original.components) if (!(c is Transform)) g.Add((Component)c.MemberwiseClone());
			return g;
		}
		public static T[] FindObjectsOfType<T>() { return Engine.components.OfType<T>().ToArray(); }
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); }
		public T AddComponent<T>() where T : Component, new() { T c = new T(); Add(c); return c; }
		internal void Add(Component c) {
			c.gameObject = this;
			components.Add(c);
			Engine.components.Add(c);
			if (c is MonoBehaviour) ((MonoBehaviour)c).Send("Awake");
		}
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() {
			List<T> found = components.OfType<T>().ToList();
			foreach (Transform child in FindObjectsOfType<Transform>()) if (child.parent == transform) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return found.ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public new string name { get { return gameObject.name; } }
		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class MonoBehaviour : Component {
		internal void Send(string message) {
			MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) m.Invoke(this, null);
		}
	}

	public class Transform : Component {
		public Vector3 localPosition, localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;
		public Transform parent;
		public Vector3 position {
			// The parent's scale is not applied, unlike Unity, where a scaled parent stretches its
			// children's world positions.
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : parent.rotation.Inverse() * (value - parent.position); }
		}
		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : parent.rotation.Inverse() * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z); }
	}

	public class Texture {}
	public class Texture2D : Texture {}
	public enum FilterMode { Point }
	public class RenderTexture : Texture {
		public FilterMode filterMode;
		public RenderTexture(int width, int height, int depth) {}
	}

	public class Material {
		Dictionary<string, object> values = new Dictionary<string, object>();
		public Texture mainTexture;
		public void SetFloat(string name, float value) { values[name] = value; }
		public float GetFloat(string name) { object v; return values.TryGetValue(name, out v) ? (float)v : 0; }
		/// <summary>
		/// Texture and color are dropped here, while Unity's Material keeps them for its shader.
		/// </summary>
		public void SetTexture(string name, Texture value) {}
		public void SetColor(string name, Color value) {}
		public void SetVector(string name, Vector3 value) { values[name] = value; }
		public Vector3 GetVector(string name) { return (Vector3)values[name]; }
	}

	/// <summary>
	/// Blit does nothing here; Unity draws the source into dest through the material.
	/// </summary>
	public static class Graphics { public static void Blit(Texture source, RenderTexture dest, Material mat) {} }
	public static class Shader { public static void SetGlobalFloat(string name, float value) {} }

	public class Mesh {
		Vector3[] v = new Vector3[0];
		public Vector3[] vertices { get { return (Vector3[])v.Clone(); } set { v = (Vector3[])value.Clone(); } }
		public int vertexCount { get { return v.Length; } }
		public void RecalculateNormals() {}
	}

	public class MeshFilter : Component { public Mesh mesh; }

	public class Camera : Component {
		public float fieldOfView = 60;
		/// <summary>
		/// Gives the first camera whatever its tag and throws when there is none; Unity gives the
		/// first enabled camera tagged MainCamera, or null.
		/// </summary>
		public static Camera main { get { return FindObjectsOfType<Camera>()[0]; } }
	}

	public class AudioClip {
		public float[] samples;
		public int frequency;
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public bool isPlaying;
		internal float position; // in samples
		public void Play() {
			isPlaying = clip != null;
			position = 0;
		}
		internal void Move(float seconds) {
			if (isPlaying) isPlaying = (position += seconds * clip.frequency) < clip.samples.Length;
		}
	}

	public static class AudioListener {
		/// <summary>
		/// The channel is ignored and each playing source's raw samples are summed over the window
		/// ending at its play position; Unity returns the mixed output of that channel.
		/// </summary>
		public static void GetOutputData(float[] samples, int channel) {
			Array.Clear(samples, 0, samples.Length);
			foreach (AudioSource a in Object.FindObjectsOfType<AudioSource>())
				for (int i = 0, k = (int)a.position - samples.Length; i < samples.Length; i++, k++)
					if (a.isPlaying && k >= 0) samples[i] += a.clip.samples[k];
		}
	}

	public enum KeyCode { C = 'c', D = 'd', F = 'f', P = 'p', T = 't' }

	public static class Input {
		internal static string held = "", last = "";
		public static bool GetKey(KeyCode key) { return held.IndexOf((char)key) >= 0; }
		public static bool GetKeyDown(KeyCode key) { return GetKey(key) && last.IndexOf((char)key) < 0; }
	}

	public static class Time {
		public static float deltaTime;
		public static int frameCount;
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 1024 by 768; Unity reports the real window size.
		/// </summary>
		public static int width = 1024, height = 768;
	}

	public class GUIContent {
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyle {
		public int fontSize;
		public Vector2 CalcSize(GUIContent content) {
			string[] lines = content.text.Split('\n');
			// Sizes text as half the font size per character of the longest line and one font size
			// per line; Unity measures the font's glyphs.
			return new Vector2(lines.Max(l => l.Length) * fontSize / 2f, lines.Length * fontSize);
		}
	}

	public class GUISkin { public GUIStyle label = new GUIStyle(); }

	public static class GUI {
		public static GUISkin skin = new GUISkin();
		// the stand-in's screen: a line on standard output
		public static void Label(Rect r, string text) {
			Console.WriteLine("label " + r.x + " " + r.y + " " + r.width + " " + r.height + " " + skin.label.fontSize + " " + text.Replace("\n", " / "));
		}
	}

	public static class Engine {
		internal static List<Component> components = new List<Component>();
		static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

		public static void Frame(float deltaTime, string keys) {
			Time.deltaTime = deltaTime;
			Time.frameCount++;
			Input.last = Input.held;
			Input.held = keys.ToLower();
			foreach (AudioSource a in Object.FindObjectsOfType<AudioSource>()) a.Move(deltaTime);
			MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
			foreach (MonoBehaviour b in behaviours) if (started.Add(b)) b.Send("Start");
			foreach (string message in new[] { "Update", "LateUpdate", "OnGUI" })
				foreach (MonoBehaviour b in behaviours) b.Send(message);
		}

		public static void Clear() {
			components.Clear();
			started.Clear();
			Time.frameCount = 0;
			Input.held = "";
		}
	}
}
