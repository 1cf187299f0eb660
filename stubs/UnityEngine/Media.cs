// Stand-in for Unity's Camera, audio, Animation, TextAsset and textures. There is no renderer:
// a camera maps world and screen with a plain orthographic projection, textures hold blank pixels.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 1;
		public RenderTexture targetTexture;

		/// <summary>The scene's first active camera.</summary>
		public static Camera main
		{
			// Unity returns the first enabled camera tagged MainCamera; this stub ignores tags and
			// returns the first enabled Camera on any active object, in hierarchy order.
			get
			{
				foreach (GameObject go in Driver.All(false))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		float PixelsPerUnit { get { return Screen.height / (2f * orthographicSize); } }

		/// <summary>
		/// The mapping here uses only Screen, orthographicSize and the camera position. It ignores
		/// rect, targetTexture and rotation, all of which Unity's projection takes into account.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 d = world - transform.position;
			return new Vector3(d.x * PixelsPerUnit + Screen.width / 2f, d.y * PixelsPerUnit + Screen.height / 2f, d.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			Vector3 d = new Vector3((screen.x - Screen.width / 2f) / PixelsPerUnit, (screen.y - Screen.height / 2f) / PixelsPerUnit, screen.z);
			return transform.position + d;
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		public bool isPlaying { get; private set; }

		/// <summary>Every clip started here, one-shots included, in order.</summary>
		public readonly List<AudioClip> played = new List<AudioClip>();

		public void Play() { isPlaying = true; played.Add(clip); }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip oneShot) { played.Add(oneShot); }
	}

	public class Animation : Behaviour
	{
		public int plays;
		public void Play() { plays++; }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}

	public class Texture : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }
		internal readonly byte[] pixels;

		protected Texture(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 4];
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth) : base(width, height) { }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : base(width, height) { }

		// Copies the active render texture's pixels (blank: nothing renders here).
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture from = RenderTexture.active;
			for (int y = 0; y < (int)source.height && y + destY < height; y++)
				for (int x = 0; x < (int)source.width && x + destX < width; x++)
				{
					int to = ((y + destY) * width + x + destX) * 4;
					int sx = x + (int)source.x, sy = y + (int)source.y;
					bool inside = from != null && sx < from.width && sy < from.height;
					for (int k = 0; k < 4; k++) pixels[to + k] = inside ? from.pixels[(sy * from.width + sx) * 4 + k] : (byte)0;
				}
		}

		/// <summary>
		/// Does nothing in this stub; Unity uploads the changed pixels to the GPU here.
		/// </summary>
		public void Apply() { }

		/// <summary>A real PNG (RGBA, 8 bits) of the pixels, top row first.</summary>
		public byte[] EncodeToPNG()
		{
			var data = new MemoryStream();
			using (var z = new ZLibStream(data, CompressionLevel.Optimal, true))
				for (int y = height - 1; y >= 0; y--)
				{
					z.WriteByte(0);
					z.Write(pixels, y * width * 4, width * 4);
				}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var header = new MemoryStream();
			WriteInt(header, width);
			WriteInt(header, height);
			header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
			Chunk(png, "IHDR", header.ToArray());
			Chunk(png, "IDAT", data.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream png, string type, byte[] body)
		{
			WriteInt(png, body.Length);
			byte[] typed = new byte[4 + body.Length];
			Encoding.ASCII.GetBytes(type).CopyTo(typed, 0);
			body.CopyTo(typed, 4);
			png.Write(typed, 0, typed.Length);
			WriteInt(png, (int)Crc(typed));
		}

		static void WriteInt(Stream s, int v)
		{
			s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4);
		}

		static uint Crc(byte[] bytes)
		{
			uint crc = 0xffffffff;
			foreach (byte b in bytes)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xedb88320 : crc >> 1;
			}
			return ~crc;
		}
	}
}
