// Stand-in for the game's in-house advert server: a small HTTP server on 127.0.0.1 that serves the
// files of a folder, the request path naming the file. It also takes a request line that carries the
// full URL, as a request through a proxy does, so the game reaches it by http_proxy.
// Usage: dotnet run --project stubs/adserver -- FOLDER PORT
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class AdServer
{
	public static void Main(string[] args)
	{
		TcpListener listener = Start(args[0], int.Parse(args[1]));
		Console.WriteLine("serving " + Path.GetFullPath(args[0]) + " on http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
		Thread.Sleep(Timeout.Infinite);
	}

	/// <summary>Starts serving on a background thread; port 0 takes a free port.</summary>
	public static TcpListener Start(string folder, int port)
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
		new Thread(() =>
		{
			while (true)
			{
				TcpClient client;
				try { client = listener.AcceptTcpClient(); }
				catch (Exception) { return; }
				using (client) Answer(client.GetStream(), root);
			}
		}) { IsBackground = true }.Start();
		return listener;
	}

	static void Answer(NetworkStream stream, string root)
	{
		StreamReader reader = new StreamReader(stream, Encoding.ASCII);
		string[] request = (reader.ReadLine() ?? "").Split(' ');
		while (!string.IsNullOrEmpty(reader.ReadLine())) { }
		string path = request.Length > 1 ? request[1] : "/";
		if (Uri.TryCreate(path, UriKind.Absolute, out Uri full) && full.Scheme.StartsWith("http")) path = full.AbsolutePath;
		string file = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(path).TrimStart('/')));
		bool found = file.StartsWith(root, StringComparison.Ordinal) && File.Exists(file);
		byte[] body = found ? File.ReadAllBytes(file) : Encoding.ASCII.GetBytes("not found");
		string head = "HTTP/1.1 " + (found ? "200 OK" : "404 Not Found") + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
		stream.Write(Encoding.ASCII.GetBytes(head));
		stream.Write(body);
	}
}
