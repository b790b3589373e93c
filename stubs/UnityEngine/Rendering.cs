// Stands in for Unity's rendering types as plain state: Camera, Renderer, Material, Shader, Texture2D (real PNG), RenderTexture, Graphics, Light.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public enum FilterMode
	{
		Point = 0,
		Bilinear = 1,
		Trilinear = 2
	}

	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	/// <summary>An orthographic camera as plain state; Render into a target texture fills it with the background colour.</summary>
	public class Camera : Behaviour
	{
		public Color backgroundColor { get; set; }
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public int cullingMask { get; set; } = -1;
		public float depth { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public Matrix4x4 projectionMatrix { get; set; } = Matrix4x4.identity;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture { get; set; }

		/// <summary>Enabled cameras on active GameObjects.</summary>
		public static Camera[] allCameras
		{
			get { return FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); }
		}

		/// <summary>The camera tagged or named "MainCamera", else the first camera.</summary>
		public static Camera main
		{
			get
			{
				Camera[] cameras = allCameras;
				// Unity's Camera.main looks only at the MainCamera tag and gives null when no
				// enabled camera carries it. Here a name match answers too, and failing that, the
				// first camera.
				return cameras.FirstOrDefault(c => c.gameObject.tag == "MainCamera" || c.name == "MainCamera") ?? cameras.FirstOrDefault();
			}
		}

		/// <summary>Copies the settings, the placement and the layer of the other camera.</summary>
		public void CopyFrom(Camera other)
		{
			backgroundColor = other.backgroundColor;
			clearFlags = other.clearFlags;
			cullingMask = other.cullingMask;
			depth = other.depth;
			orthographicSize = other.orthographicSize;
			projectionMatrix = other.projectionMatrix;
			rect = other.rect;
			targetTexture = other.targetTexture;
			transform.position = other.transform.position;
			transform.rotation = other.transform.rotation;
			gameObject.layer = other.gameObject.layer;
		}

		public void Render()
		{
			// Unity draws the scene through the camera, honouring clearFlags and cullingMask. Here
			// the target is only filled with the background colour, whatever the flags say, and
			// with no target nothing happens.
			if (targetTexture != null)
			{
				Array.Fill(targetTexture.m_pixels, backgroundColor);
				targetTexture.m_created = true;
			}
		}

		float PixelWidth { get { return Screen.width * rect.width; } }
		float PixelHeight { get { return Screen.height * rect.height; } }
		float HalfWidth { get { return orthographicSize * PixelWidth / PixelHeight; } }

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			// Orthographic only, and the rotation is ignored. Unity reads z as a distance in front
			// of the camera, but here position.z passes through as the world z.
			Vector3 eye = transform.position;
			return new Vector3(eye.x + (position.x * 2f - 1f) * HalfWidth, eye.y + (position.y * 2f - 1f) * orthographicSize, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			return new Vector3(rect.x * Screen.width + ((position.x - eye.x) / HalfWidth + 1f) * 0.5f * PixelWidth,
				rect.y * Screen.height + ((position.y - eye.y) / orthographicSize + 1f) * 0.5f * PixelHeight, position.z - eye.z);
		}
	}

	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
	}

	public class Renderer : Component
	{
		Material[] m_materials = new Material[0];

		public bool enabled { get; set; } = true;

		/// <summary>The first material; a blank one is made if there is none.</summary>
		public Material material
		{
			get
			{
				// Unity's material getter gives each renderer its own copy of the material. Here
				// the shared one is returned, so a change also shows on sharedMaterials.
				if (m_materials.Length == 0)
				{
					m_materials = new[] { new Material((Shader)null) };
				}
				return m_materials[0];
			}
		}

		public Material[] materials
		{
			get { return m_materials; }
			set { m_materials = value ?? new Material[0]; }
		}

		public Material[] sharedMaterials { get { return m_materials; } }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

		Shader()
		{
		}

		/// <summary>A shader with that name (the same object for the same name).</summary>
		public static Shader Find(string name)
		{
			Shader shader;
			// Unity's Shader.Find gives null for a name it does not know; here any name makes a
			// shader.
			if (!s_shaders.TryGetValue(name, out shader))
			{
				s_shaders[name] = shader = new Shader { name = name };
			}
			return shader;
		}
	}

	/// <summary>Shader properties kept by name, so Get reads back what Set stored (an unset colour reads white).</summary>
	public class Material : Object
	{
		readonly Dictionary<string, object> m_properties = new Dictionary<string, object>();

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Shader shader { get; set; }

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { object value; return m_properties.TryGetValue("_MainTex", out value) ? value as Texture : null; }
			set { SetTexture("_MainTex", value); }
		}

		public Color GetColor(string propertyName)
		{
			object value;
			return m_properties.TryGetValue(propertyName, out value) ? (Color)value : Color.white;
		}

		public void SetColor(string propertyName, Color color) { m_properties[propertyName] = color; }
		public void SetFloat(string propertyName, float value) { m_properties[propertyName] = value; }
		public void SetTexture(string propertyName, Texture texture) { m_properties[propertyName] = texture; }
		public void SetVector(string propertyName, Vector4 vector) { m_properties[propertyName] = vector; }
	}

	/// <summary>Pixels kept in memory, row 0 at the bottom as in Unity.</summary>
	public class Texture : Object
	{
		internal Color[] m_pixels = new Color[0];
		internal int m_width;
		internal int m_height;

		public int width { get { return m_width; } }
		public int height { get { return m_height; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

		internal void Resize(int width, int height)
		{
			m_width = width;
			m_height = height;
			m_pixels = new Color[width * height];
		}

		/// <summary>The pixel at (x, y), wrapped around (Unity's default repeat mode).</summary>
		internal Color Pixel(int x, int y)
		{
			return m_pixels[(y % m_height + m_height) % m_height * m_width + (x % m_width + m_width) % m_width];
		}
	}

	public sealed class RenderTexture : Texture
	{
		internal bool m_created;

		public RenderTexture(int width, int height, int depth)
		{
			Resize(width, height);
		}

		public static RenderTexture active { get; set; }

		/// <summary>True once a camera has rendered into it, until Release.</summary>
		public bool IsCreated()
		{
			return m_created;
		}

		public void Release()
		{
			m_created = false;
		}
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			Resize(width, height);
			this.format = format;
		}

		public TextureFormat format { get; private set; }

		/// <summary>
		/// Unity uploads pending pixel changes to the GPU here. In this stub reads already see
		/// every change, so Apply does nothing.
		/// </summary>
		public void Apply()
		{
		}

		#region Pixels
		public Color GetPixelBilinear(float u, float v)
		{
			float x = u * m_width - 0.5f, y = v * m_height - 0.5f;
			int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
			Color bottom = Color.Lerp(Pixel(x0, y0), Pixel(x0 + 1, y0), x - x0);
			return Color.Lerp(bottom, Color.Lerp(Pixel(x0, y0 + 1), Pixel(x0 + 1, y0 + 1), x - x0), y - y0);
		}

		public Color[] GetPixels(int miplevel)
		{
			return (Color[])m_pixels.Clone();
		}

		public Color32[] GetPixels32()
		{
			return Array.ConvertAll(m_pixels, c => new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a)));
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < m_width && y < m_height)
			{
				m_pixels[y * m_width + x] = color;
			}
		}

		public void SetPixels(Color[] colors, int miplevel)
		{
			Array.Copy(colors, m_pixels, Math.Min(colors.Length, m_pixels.Length));
		}

		public void SetPixels32(Color32[] colors)
		{
			SetPixels(Array.ConvertAll(colors, c => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f)), 0);
		}

		/// <summary>Copies from RenderTexture.active (the screen, black, when none is active).</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture from = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
			{
				for (int x = 0; x < (int)source.width; x++)
				{
					SetPixel(destX + x, destY + y, from != null ? from.Pixel((int)source.x + x, (int)source.y + y) : Color.black);
				}
			}
		}

		static byte ToByte(float f)
		{
			return (byte)Math.Round(Mathf.Clamp01(f) * 255f);
		}
		#endregion

		#region PNG
		/// <summary>An 8-bit RGBA PNG of the pixels (unfiltered rows, zlib-compressed).</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			for (int y = m_height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < m_width; x++)
				{
					Color c = m_pixels[y * m_width + x];
					raw.Write(new[] { ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a) });
				}
			}
			MemoryStream zipped = new MemoryStream();
			using (ZLibStream zlib = new ZLibStream(zipped, CompressionLevel.Fastest, true))
			{
				raw.WriteTo(zlib);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			WriteChunk(png, "IHDR", BigEndian(m_width).Concat(BigEndian(m_height)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
			WriteChunk(png, "IDAT", zipped.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		/// <summary>Reads an 8-bit RGB or RGBA PNG with unfiltered rows (as EncodeToPNG writes) and takes its size.</summary>
		public bool LoadImage(byte[] data)
		{
			// Unity also decodes JPEG, and PNGs with filtered rows, palettes or other bit depths.
			// Here those give false and leave the texture as it was.
			if (data == null || data.Length < 8 || Encoding.ASCII.GetString(data, 1, 3) != "PNG")
			{
				return false;
			}
			int width = 0, height = 0, channels = 0;
			MemoryStream idat = new MemoryStream();
			for (int pos = 8; pos + 12 <= data.Length; pos += ReadBigEndian(data, pos) + 12)
			{
				string type = Encoding.ASCII.GetString(data, pos + 4, 4);
				if (type == "IHDR")
				{
					width = ReadBigEndian(data, pos + 8);
					height = ReadBigEndian(data, pos + 12);
					channels = data[pos + 16] != 8 ? 0 : data[pos + 17] == 6 ? 4 : data[pos + 17] == 2 ? 3 : 0;
				}
				else if (type == "IDAT")
				{
					idat.Write(data, pos + 8, ReadBigEndian(data, pos));
				}
			}
			if (width <= 0 || height <= 0 || channels == 0)
			{
				return false;
			}
			idat.Position = 0;
			MemoryStream raw = new MemoryStream();
			using (ZLibStream zlib = new ZLibStream(idat, CompressionMode.Decompress))
			{
				zlib.CopyTo(raw);
			}
			byte[] bytes = raw.ToArray();
			int stride = width * channels + 1;
			if (bytes.Length < stride * height || Enumerable.Range(0, height).Any(r => bytes[r * stride] != 0))
			{
				return false;
			}
			Resize(width, height);
			for (int r = 0; r < height; r++)
			{
				for (int x = 0; x < width; x++)
				{
					int i = r * stride + 1 + x * channels;
					m_pixels[(height - 1 - r) * width + x] = new Color(bytes[i] / 255f, bytes[i + 1] / 255f, bytes[i + 2] / 255f, channels == 4 ? bytes[i + 3] / 255f : 1f);
				}
			}
			return true;
		}

		static byte[] BigEndian(int value)
		{
			return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
		}

		static int ReadBigEndian(byte[] data, int pos)
		{
			return data[pos] << 24 | data[pos + 1] << 16 | data[pos + 2] << 8 | data[pos + 3];
		}

		static void WriteChunk(Stream png, string type, byte[] data)
		{
			byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
				}
			}
			png.Write(BigEndian(data.Length));
			png.Write(body);
			png.Write(BigEndian((int)~crc));
		}
		#endregion
	}

	public sealed class Graphics
	{
		/// <summary>Copies the source's pixels into dest (nearest pixel when the sizes differ); the material is not applied.</summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
			// Unity blits to the screen when dest is null. Here a null dest, a null source or an
			// empty source does nothing.
			if (dest == null || source == null || source.m_pixels.Length == 0)
			{
				return;
			}
			for (int y = 0; y < dest.height; y++)
			{
				for (int x = 0; x < dest.width; x++)
				{
					dest.m_pixels[y * dest.width + x] = source.Pixel(x * source.width / dest.width, y * source.height / dest.height);
				}
			}
			dest.m_created = true;
		}
	}
}
