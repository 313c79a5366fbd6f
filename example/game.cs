// The start: does the engine's part for the game's scripts. It builds the banner's canvas and the level "Environment"
// as the game's scenes would hold them, runs frames of 1/50 s and reads commands, one a line.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class game {
	public static Transform car;
	public static checkpoint cp;

	public static void Main() {
		start();
		// Each input line is one command, and input ends when ReadLine gives null.
		for (string l; (l = Console.ReadLine()) != null;) run(l);
	}

	public static void start() {
		// The level's builder is registered before LoadLevel, which runs it by name.
		Application.levels["Environment"] = level;
		var b = new GameObject("banner");
		// Parenting under the canvas makes the canvas the banner's root; LoadLevel judges whether
		// an object is kept by its root.
		b.transform.parent = new GameObject("canvas").transform;
		b.AddComponent(typeof(RawImage));
		// AddComponent runs Awake at once, so crosspromotion's Awake sees the RawImage but not yet
		// the Button.
		var p = (crosspromotion)b.AddComponent(typeof(crosspromotion));
		((Button)b.AddComponent(typeof(Button))).onClick.AddListener(p.openstore);
		// LoadLevel marks as dead every object whose root is not kept, and that includes this
		// canvas and banner unless one of their scripts kept them.
		Application.LoadLevel("Environment");
	}

	static void level() {
		car = new GameObject("car") { tag = "Player" }.transform;
		car.gameObject.AddComponent(typeof(Collider));
		car.position = new Vector3(410.9f, 0, 0);
		var p = new GameObject("checkpoint").transform;
		// The trigger child keeps a zero offset from its parent, so it sits at the checkpoint's
		// position, 100 units ahead of the car.
		p.position = new Vector3(410.9f, 0, 100);
		var t = new GameObject("trigger");
		t.transform.parent = p;
		t.AddComponent(typeof(Collider));
		t.AddComponent(typeof(AudioSource));
		cp = (checkpoint)t.AddComponent(typeof(checkpoint));
		// These fields are set after Awake has run; Start only runs in the first frame.
		cp.car = car;
		cp.explosion = new GameObject("explosion").transform;
		cp.checksound = new AudioClip { name = "checksound" };
		cp.font1 = new Font();
		cp.b1 = new Texture2D();
		cp.b1b = new Texture2D();
		var i = icon("icon");
		// Only the first icon loads at start and has a transparent background.
		i.starticonload = i.bgtransparent = true;
		icon("icon2");
		((Button)new GameObject("moregames").AddComponent(typeof(Button))).onClick.AddListener(i.moregames);
	}

	static crosspromoicon icon(string n) {
		var g = new GameObject(n);
		g.AddComponent(typeof(RawImage));
		return (crosspromoicon)g.AddComponent(typeof(crosspromoicon));
	}

	static void frames(string s) {
		// Seconds are rounded to whole frames; for example, "1.5" gives 75 frames of 0.02 s, each
		// scaled by timeScale.
		for (var n = Math.Round(float.Parse(s) * 50); n-- > 0;) Engine.frame(0.02f);
	}

	public static void run(string l) {
		var a = l.Split(' ');
		switch (a[0]) {
		case "drive": car.position = new Vector3(float.Parse(a[1]), 0, float.Parse(a[2])); break;
		case "wait": frames(a[1]); break;
		case "air":
			// The car is airborne for the given time, and the landing is seen in the first frame
			// after isGrounded is back to 1.
			main.isGrounded = 0;
			frames(a[1]);
			main.isGrounded = 1;
			break;
		case "crash": main.zeitverlust = 1; break;
		// With timeScale at 0, later frames advance no game time.
		case "pause": cp.pause = 1; Time.timeScale = 0; break;
		case "click":
			// Substring(6) skips "click ", so a button's text may contain spaces; it counts as
			// pressed for one frame only.
			GUI.press = l.Substring(6);
			Engine.frame(0.02f);
			GUI.press = null;
			break;
		// Find only returns active objects, so tapping a removed object throws.
		case "tap": ((Button)GameObject.Find(a[1]).GetComponent(typeof(Button))).onClick.Invoke(); break;
		case "show":
			Console.WriteLine("level " + Application.loadedLevelName);
			foreach (var d in GUI.drawn) Console.WriteLine($"  {d.text}  {d.color}");
			foreach (var g in GameObject.all) if (g.GetComponent(typeof(RawImage)) is RawImage r)
				Console.WriteLine($"  image {g.name}: shown {r.enabled && g.activeInHierarchy}, {r.texture?.name}, alpha {r.color.a}");
			Console.WriteLine($"score {main.levelscore}, highscore {PlayerPrefs.GetInt("highscore")}, checkpoint at {cp.transform.parent.position}");
			break;
		}
	}
}
