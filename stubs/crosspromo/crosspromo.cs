// The cross-promotion server's replacement: serves the files of a folder over HTTP on a port of this machine.
// Usage: crosspromo FOLDER PORT. A URL path names the file of that path in the folder, a path ending in / its file "index".
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

public static class crosspromo {
	public static void Main(string[] a) {
		var l = new TcpListener(IPAddress.Loopback, int.Parse(a[1]));
		l.Start();
		for (;;) using (var c = l.AcceptTcpClient()) {
			var s = c.GetStream();
			var r = new StreamReader(s);
			var p = new Uri(new Uri("http://x"), r.ReadLine().Split(' ')[1]).AbsolutePath;
			while (r.ReadLine() is { Length: > 0 }) {}
			var f = Path.Join(a[0], p.EndsWith('/') ? p + "index" : p);
			var b = File.Exists(f) ? File.ReadAllBytes(f) : [];
			s.Write(Encoding.ASCII.GetBytes($"HTTP/1.1 {(File.Exists(f) ? "200 OK" : "404 Not Found")}\r\nContent-Length: {b.Length}\r\nConnection: close\r\n\r\n"));
			s.Write(b);
		}
	}
}
