// Stand-in for the Unity engine (UnityEngine), written for this project: WWW downloads, forms and
// blank PNG pictures. WWW reads file:// URLs, http on loopback, and hosts that another stand-in
// serves (WWW.Serve, the stand-in's own call); anything else fails with an error text.
using System.IO.Compression;
using System.Net;
using System.Text;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly Dictionary<string, Func<string, byte[]>> servedHosts = new Dictionary<string, Func<string, byte[]>>();

		public readonly string url;
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone => true;
		public string text => bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes);
		public Texture2D texture => Png.Read(bytes);

		/// <summary>Lets a stand-in answer the requests for a host name, instead of the network.</summary>
		public static void Serve(string host, Func<string, byte[]> handler) => servedHosts[host] = handler;

		public WWW(string url)
		{
			this.url = url;
			try
			{
				var uri = new Uri(url);
				if (uri.IsFile)
					bytes = File.ReadAllBytes(uri.LocalPath);
				else if (servedHosts.TryGetValue(uri.Host, out var handler))
					bytes = handler(url) ?? throw new IOException("404 Not Found");
				else if (uri.IsLoopback)
					bytes = new HttpClient { Timeout = TimeSpan.FromSeconds(10) }.GetByteArrayAsync(uri).GetAwaiter().GetResult();
				else
					throw new IOException("Couldn't resolve host name " + uri.Host);
			}
			catch (Exception e) when (e is IOException || e is UriFormatException || e is HttpRequestException
				|| e is UnauthorizedAccessException || e is TaskCanceledException)
			{
				bytes = null;
				error = e.Message;
			}
		}

		public void Dispose() { }
	}

	public class WWWForm
	{
		/// <summary>The form's text and file fields, as sent (the stand-in's own view of the form).</summary>
		public readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		public void AddField(string fieldName, string value) => fields[fieldName] = value;

		public void AddBinaryData(string fieldName, byte[] contents, string fileName) => fields[fieldName] = contents;
	}

	/// <summary>Writes and reads the size of blank PNG pictures (the stand-in's own helper).</summary>
	public static class Png
	{
		public static byte[] Blank(int width, int height)
		{
			var raw = new byte[height * (width * 4 + 1)];
			var packed = new MemoryStream();
			using (var z = new ZLibStream(packed, CompressionLevel.Fastest, true))
				z.Write(raw);
			var header = new byte[13];
			WriteInt(header, 0, width);
			WriteInt(header, 4, height);
			header[8] = 8;
			header[9] = 6;
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", packed.ToArray());
			Chunk(png, "IEND", Array.Empty<byte>());
			return png.ToArray();
		}

		/// <summary>A texture of the picture's size; null when the bytes are not a PNG.</summary>
		public static Texture2D Read(byte[] png)
		{
			if (png == null || png.Length < 24 || png[1] != 'P' || png[2] != 'N' || png[3] != 'G')
				return null;
			return new Texture2D(ReadInt(png, 16), ReadInt(png, 20));
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			var length = new byte[4];
			WriteInt(length, 0, data.Length);
			s.Write(length);
			byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			s.Write(body);
			var crc = new byte[4];
			WriteInt(crc, 0, (int)Crc(body));
			s.Write(crc);
		}

		static uint Crc(byte[] data)
		{
			uint c = 0xFFFFFFFF;
			foreach (byte b in data)
			{
				c ^= b;
				for (int k = 0; k < 8; k++)
					c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
			}
			return c ^ 0xFFFFFFFF;
		}

		static void WriteInt(byte[] b, int at, int v) => BitConverter.GetBytes(IPAddress.HostToNetworkOrder(v)).CopyTo(b, at);

		static int ReadInt(byte[] b, int at) => IPAddress.NetworkToHostOrder(BitConverter.ToInt32(b, at));
	}
}
