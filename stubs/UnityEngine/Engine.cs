// The engine's stand-in: a plain replacement for Unity's objects and frame loop that lets the game's scripts run. Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool dead;
		public static implicit operator bool(Object o) => o != null && !o.dead;
		/// <summary>
		/// Only the name, tag and position are copied, with no components, and the name gets no
		/// "(Clone)" suffix as it does in Unity.
		/// </summary>
		public static Object Instantiate(Component o, Vector3 p, Quaternion q) {
			var g = new GameObject(o.gameObject.name) { tag = o.gameObject.tag };
			g.transform.position = p;
			return g.transform;
		}
		public static void Destroy(Object o) => o.dead = true;
		public static void DontDestroyOnLoad(GameObject g) => g.keep = true;
	}

	public class GameObject : Object {
		public static List<GameObject> all = new();
		internal List<Component> comps = new();
		internal bool keep;
		public string tag = "";
		public bool active = true;
		public Transform transform;
		public GameObject(string n) {
			name = n;
			all.Add(this);
			transform = (Transform)AddComponent(typeof(Transform));
		}
		public bool activeInHierarchy => active && !dead && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal GameObject root => transform.parent == null ? this : transform.parent.gameObject.root;
		public Component AddComponent(Type t) {
			var c = (Component)Activator.CreateInstance(t);
			c.gameObject = this;
			comps.Add(c);
			(c as MonoBehaviour)?.call("Awake");
			return c;
		}
		public Component GetComponent(Type t) => comps.Find(t.IsInstanceOfType);
		public static GameObject Find(string n) => all.Find(g => g.name == n && g.activeInHierarchy);
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public bool active { get => gameObject.active; set => gameObject.active = value; }
		public AudioSource audio => (AudioSource)GetComponent(typeof(AudioSource));
		public Component GetComponent(Type t) => gameObject.GetComponent(t);
		public Component GetComponent(string n) => gameObject.comps.Find(c => c.GetType().Name == n);
	}

	public class Transform : Component {
		Vector3 local;
		public Transform parent;
		public Vector3 position {
			get => parent == null ? local : parent.position + local;
			set => local = parent == null ? value : value - parent.position;
		}
	}

	public class Behaviour : Component { public bool enabled = true; }
	public class Collider : Component {}
	public class AudioSource : Component {
		public void PlayOneShot(AudioClip c, float v) => Console.WriteLine("play " + c.name);
	}
	public class AudioClip : Object {}
	public class Font : Object {}
	public class Texture : Object {}
	public class Texture2D : Texture { public byte[] data; }

	public class WaitForSeconds {
		internal float s;
		public WaitForSeconds(float s) => this.s = s;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		/// <summary>
		/// Reflection with default flags finds only public methods, whereas Unity also calls
		/// private Start, Update and similar messages.
		/// </summary>
		internal object call(string m, params object[] a) => GetType().GetMethod(m)?.Invoke(this, a);
		public static void print(object o) => Console.WriteLine(o);
		public void InvokeRepeating(string m, float t, float r) => Engine.invokes.Add((this, m, Time.time + t, r));
		public void StartCoroutine(IEnumerator e) {
			if (e.MoveNext()) Engine.routines.Add((this, e, Time.time + (e.Current is WaitForSeconds w ? w.s : 0), Time.frameCount));
		}
	}

	// Runs the frames, as the engine's player loop does.
	public static class Engine {
		internal static List<(MonoBehaviour b, string m, float t, float r)> invokes = new();
		internal static List<(MonoBehaviour b, IEnumerator e, float t, int f)> routines = new();
		static HashSet<(Collider, Collider)> touching = new();

		static List<T> live<T>() => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>()).ToList();
		static bool due(MonoBehaviour b) => b.started && b.gameObject.activeInHierarchy;

		public static void frame(float dt) {
			Time.frameCount++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			foreach (var b in live<MonoBehaviour>()) if (!b.started) {
				b.started = true;
				if (b.call("Start") is IEnumerator e) b.StartCoroutine(e);
			}
			var cs = live<Collider>();
			foreach (var a in cs) foreach (var o in cs) if (a != o) {
				// Two colliders touch when their centers are closer than 2 units, regardless of
				// shape. Each pair is checked in both orders, so both sides get OnTriggerEnter.
				if (Vector3.Distance(a.transform.position, o.transform.position) >= 2) touching.Remove((a, o));
				else if (touching.Add((a, o))) foreach (var b in a.gameObject.comps.OfType<MonoBehaviour>()) b.call("OnTriggerEnter", o);
			}
			foreach (var b in live<MonoBehaviour>()) if (due(b)) b.call("Update");
			for (int i = 0; i < invokes.Count; i++) {
				var v = invokes[i];
				if (!due(v.b) || v.t > Time.time) continue;
				invokes[i] = (v.b, v.m, v.t + v.r, v.r);
				v.b.call(v.m);
			}
			foreach (var c in routines.ToList()) if (due(c.b) && c.f < Time.frameCount && c.t <= Time.time) {
				routines.Remove(c);
				c.b.StartCoroutine(c.e);
			}
			GUI.drawn.Clear();
			// OnGUI runs once per frame, whereas Unity calls it for each GUI event.
			foreach (var b in live<MonoBehaviour>()) if (due(b)) b.call("OnGUI");
			GameObject.all.RemoveAll(g => g.dead);
			invokes.RemoveAll(v => v.b.gameObject.dead);
			routines.RemoveAll(c => c.b.gameObject.dead);
		}
	}
}
