// Stand-in for the Unity engine (not the engine itself): WWW downloads over HttpClient, and
// Texture2D decoding and encoding PNG with StbImageSharp and StbImageWriteSharp.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public enum TextureFormat { ARGB32 = 5 }

	public class WWW : IDisposable
	{
		Task<byte[]> download;
		string failure;

		/// <summary>Starts a real request; the standard proxy setting (http_proxy) is honoured.</summary>
		public WWW(string url)
		{
			download = Fetch(url);
		}

		async Task<byte[]> Fetch(string url)
		{
			try
			{
				using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) })
				using (HttpResponseMessage response = await client.GetAsync(url))
				{
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					return await response.Content.ReadAsByteArrayAsync();
				}
			}
			catch (Exception e)
			{
				failure = e.GetBaseException().Message;
				return new byte[0];
			}
		}

		public bool isDone { get { return download.IsCompleted; } }
		internal bool WaitUntilDone() { download.Wait(); return true; }
		public string error { get { download.Wait(); return failure; } }
		public byte[] bytes { get { return download.Result; } }

		public void LoadImageIntoTexture(Texture2D texture) { texture.LoadImage(bytes); }

		public void Dispose() { }
	}

	public class Texture2D : Object
	{
		byte[] pixels = new byte[0];
		public int width { get; private set; }
		public int height { get; private set; }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 4];
		}

		/// <summary>Decodes a PNG (or JPEG) into this texture, taking its size; false when the data is no image.</summary>
		public bool LoadImage(byte[] data)
		{
			try
			{
				ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
				width = image.Width;
				height = image.Height;
				pixels = image.Data;
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public byte[] EncodeToPNG()
		{
			using (MemoryStream stream = new MemoryStream())
			{
				new ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
				return stream.ToArray();
			}
		}
	}
}
