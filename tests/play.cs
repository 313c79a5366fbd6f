// Runs the level as the start builds it, with the cross-promotion server's replacement on a loopback port.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class play {
	public static string dir = Directory.CreateTempSubdirectory().FullName;
	static string sample = Path.Join(AppContext.BaseDirectory, "../../../../stubs/crosspromo/data");

	static play() {
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		var port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		string[] a = [dir, port.ToString()];
		new Thread(() => crosspromo.Main(a)) { IsBackground = true }.Start();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
		while (new WWW("http://crosspromo.example/").error.Contains("refused")) Thread.Sleep(50);
	}

	// A fresh copy of the sample folder and a new game; what the game prints goes to the writer returned.
	public static StringWriter start() {
		foreach (var f in Directory.GetFiles(sample, "*", SearchOption.AllDirectories)) {
			var t = Path.Join(dir, Path.GetRelativePath(sample, f));
			Directory.CreateDirectory(Path.GetDirectoryName(t));
			File.Copy(f, t, true);
		}
		foreach (var g in GameObject.all) UnityEngine.Object.Destroy(g);
		crosspromotion.imagex = null;
		main.gamemodus = main.zeitverlust = 0;
		var o = new StringWriter();
		Console.SetOut(o);
		game.start();
		return o;
	}

	public static void run(params string[] c) {
		foreach (var l in c) game.run(l);
	}

	public static List<string> drawn => GUI.drawn.Select(d => d.text).ToList();
	public static Color color(string t) => GUI.drawn.Last(d => d.text == t).color;
	public static UnityEngine.UI.RawImage image(string n) => (UnityEngine.UI.RawImage)GameObject.Find(n).GetComponent(typeof(UnityEngine.UI.RawImage));
}
