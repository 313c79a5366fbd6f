// The engine's stand-in: plain replacements for Unity's values, clock, GUI, settings, levels and web requests. Not the engine.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
		public static float Distance(Vector3 a, Vector3 b) {
			var d = a - b;
			return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}
		public override string ToString() => $"({x}, {y}, {z})";
	}
	public struct Quaternion { public static Quaternion identity; }
	public struct Rect { public Rect(float x, float y, float w, float h) {} }

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static readonly Color red = new(1, 0, 0, 1), white = new(1, 1, 1, 1), black = new(0, 0, 0, 1), yellow = new(1, 0.92f, 0.016f, 1), green = new(0, 1, 0, 1);
		public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
	}

	public static class Mathf {
		public static float Round(float f) => MathF.Round(f);
		public static int RoundToInt(float f) => (int)MathF.Round(f);
	}
	public static class Random {
		static System.Random r = new();
		public static int Range(int a, int b) => r.Next(a, b);
		public static float value => r.NextSingle();
	}
	public static class Time {
		public static float time, deltaTime, timeSinceLevelLoad, timeScale = 1;
		public static int frameCount;
	}
	public static class Screen { public static int width = 800, height = 480; }
	public static class AudioListener { public static float volume = 1; }

	public enum TextAnchor { UpperLeft, UpperCenter, MiddleCenter }
	public class GUIStyleState { public Color textColor; public Texture2D background; }
	public class GUIStyle {
		public Font font;
		public int fontSize;
		public TextAnchor alignment;
		public GUIStyleState normal = new(), hover = new(), active = new();
	}
	public class GUISkin { public GUIStyle label = new(), button = new(); }
	// Keeps what the frame's OnGUI pass draws; a button is pressed when press holds its text.
	public static class GUI {
		public static GUISkin skin = new();
		public static Color color;
		public static string press;
		public static List<(string text, Color color)> drawn = new();
		public static void Label(Rect r, string t) => drawn.Add((t, skin.label.normal.textColor));
		/// <summary>
		/// A button reports a click only when GUI.press equals its text, in place of Unity's mouse
		/// and touch input.
		/// </summary>
		public static bool Button(Rect r, string t) {
			drawn.Add(("[" + t + "]", skin.button.normal.textColor));
			return t == press;
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, object> d = new();
		public static int GetInt(string k) => (int)d.GetValueOrDefault(k, 0);
		public static void SetInt(string k, int v) => d[k] = v;
		public static string GetString(string k) => (string)d.GetValueOrDefault(k, "");
		public static void SetString(string k, string v) => d[k] = v;
	}

	public static class Application {
		public static Dictionary<string, Action> levels = new();
		public static string loadedLevelName = "";
		/// <summary>
		/// A level name with no builder still destroys objects and sets loadedLevelName here,
		/// whereas Unity does not load a scene that is not in the build.
		/// </summary>
		public static void LoadLevel(string n) {
			foreach (var g in GameObject.all) if (!g.root.keep) g.dead = true;
			loadedLevelName = n;
			Time.timeSinceLevelLoad = 0;
			if (levels.TryGetValue(n, out var a)) a();
		}
		// Stands in for the phone's browser and store.
		public static void OpenURL(string u) => Console.WriteLine("open " + u);
	}

	public class WWW {
		static HttpClient http = new();
		public string error, text = "";
		public Texture2D texture;
		/// <summary>
		/// The download finishes inside the constructor, whereas Unity's WWW downloads in the
		/// background.
		/// </summary>
		public WWW(string url) {
			try {
				var r = http.GetAsync(url).Result.EnsureSuccessStatusCode();
				var b = r.Content.ReadAsByteArrayAsync().Result;
				text = Encoding.UTF8.GetString(b);
				texture = new Texture2D { name = url, data = b };
			} catch (Exception e) {
				error = e.Message;
			}
		}
		public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s);
	}
}

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public class UnityEvent {
		UnityAction a;
		public void AddListener(UnityAction f) => a += f;
		public void Invoke() => a?.Invoke();
	}
}

namespace UnityEngine.UI {
	public class RawImage : Behaviour {
		public Texture texture;
		public Color color = Color.white;
	}
	public class Button : Behaviour { public Events.UnityEvent onClick = new(); }
}
