// Stand-in for the game's time server (the address TimeUtils reads from its setting): a small HTTP
// server on 127.0.0.1 answering every request with this machine's clock in the shape of
// TapChefDataFormat.TimeInfoFormat: {"ServerTime":"<UTC time, round-trip format>"}. Started in
// process by whoever needs it (the start, a test); Start returns the address for the setting.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class TimeServer
{
	static TcpListener listener;
	static string address;

	/// <summary>Starts answering on 127.0.0.1 at the port (0: a free one) and returns the address,
	/// e.g. "http://127.0.0.1:40123/". When already running, returns its address.</summary>
	public static string Start(int port = 0)
	{
		if (listener != null) return address;
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		address = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
		TcpListener server = listener;
		Task.Run(() => Serve(server));
		return address;
	}

	/// <summary>Stops answering; the address is refused from then on.</summary>
	public static void Stop()
	{
		if (listener == null) return;
		listener.Stop();
		listener = null;
		address = null;
	}

	static async Task Serve(TcpListener server)
	{
		try
		{
			while (true)
			{
				TcpClient client = await server.AcceptTcpClientAsync();
				_ = Task.Run(() => Answer(client));
			}
		}
		catch (ObjectDisposedException) { }     // stopped
		catch (SocketException) { }
	}

	static void Answer(TcpClient client)
	{
		using (client)
		using (var stream = client.GetStream())
		{
			// The request head is read up to its blank line; every path answers the same.
			var reader = new StreamReader(stream, Encoding.ASCII);
			while (!string.IsNullOrEmpty(reader.ReadLine())) { }
			string body = "{\"ServerTime\":\"" + DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture) + "\"}";
			byte[] bytes = Encoding.UTF8.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: "
				+ Encoding.UTF8.GetByteCount(body) + "\r\nConnection: close\r\n\r\n" + body);
			stream.Write(bytes, 0, bytes.Length);
		}
	}
}
