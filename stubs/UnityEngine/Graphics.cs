// A plain stand-in for the Unity engine (part of StarRaid's build; renders nothing, plays no sound):
// Shader, Material, Texture, Texture2D, Sprite keep the values set on them; GL and Gizmos draw nothing.
// Host members (stand-in only): new Sprite() and Sprite.bounds setter (the sprite's size in world units,
// which SpriteRenderer.bounds uses); Gizmos.color, GL's current mode/colour and GL.vertices (what was
// drawn since the last EngineHost.Reset) are readable.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> sShaders = new Dictionary<string, Shader>();

		Shader() { }

		public static Shader Find(string name)
		{
			Shader shader;
			if (!sShaders.TryGetValue(name, out shader) || shader == null) {
				shader = new Shader();
				shader.name = name;
				sShaders[name] = shader;
			}
			return shader;
		}

		internal static void Reset() { sShaders.Clear(); }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> mProperties = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; }

		// Unity-4 style: a shader written out in ShaderLab; its name is the quoted name after "Shader".
		public Material(string contents)
		{
			string name = "";
			if (contents != null) {
				int first = contents.IndexOf('"');
				int second = first < 0 ? -1 : contents.IndexOf('"', first + 1);
				if (second > first)
					name = contents.Substring(first + 1, second - first - 1);
			}
			shader = Shader.Find(name);
		}

		public Shader shader { get; set; }

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public void SetColor(string name, Color value) { mProperties[name] = value; }
		public void SetFloat(string name, float value) { mProperties[name] = value; }
		public void SetVector(string name, Vector4 value) { mProperties[name] = value; }
		public void SetTexture(string name, Texture value) { mProperties[name] = value; }

		public Color GetColor(string name) { return Get(name, Color.white); }
		public float GetFloat(string name) { return Get(name, 0f); }
		public Vector4 GetVector(string name) { return Get(name, new Vector4()); }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }

		T Get<T>(string name, T fallback)
		{
			object value;
			return mProperties.TryGetValue(name, out value) && value is T t ? t : fallback;
		}

		public bool SetPass(int pass) { return true; }
	}

	public class Texture : Object
	{
	}

	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4
	}

	public sealed class Texture2D : Texture
	{
		Color[] mPixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			mPixels = new Color[width * height];
		}

		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length != mPixels.Length)
				throw new System.ArgumentException("Array size must be at least width*height");
			colors.CopyTo(mPixels, 0);
		}

		public Color[] GetPixels() { return (Color[])mPixels.Clone(); }

		// Nothing to upload: the pixels are kept as set.
		public void Apply() { }
	}

	public sealed class Sprite : Object
	{
		// Stand-in only: a sprite the host makes, with its size given through bounds.
		public Sprite() { }

		// Local bounds in world units (Unity: texture rect / pixelsPerUnit around the pivot).
		public Bounds bounds { get; set; }
	}

	public static class GL
	{
		public const int LINES = 1;
		public const int QUADS = 7;

		// Stand-in only: the mode of the open Begin (-1 when none) and the current colour.
		public static int currentMode { get; private set; } = -1;
		public static Color currentColor { get; private set; } = UnityEngine.Color.white;

		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadPixelMatrix() { }
		public static void Begin(int mode) { currentMode = mode; }
		public static void End() { currentMode = -1; }
		public static void Color(Color c) { currentColor = c; }
		public static void Vertex(Vector3 v) { sVertices.Add(new DrawnVertex(currentMode, currentColor, v)); }
		public static void Vertex3(float x, float y, float z) { Vertex(new Vector3(x, y, z)); }

		// Stand-in only: a vertex as it was given, with the mode and colour it was given in.
		public struct DrawnVertex
		{
			public DrawnVertex(int mode, Color color, Vector3 position) { this.mode = mode; this.color = color; this.position = position; }
			public int mode;
			public Color color;
			public Vector3 position;
		}

		static readonly List<DrawnVertex> sVertices = new List<DrawnVertex>();

		// Stand-in only: the vertices drawn since the last EngineHost.Reset, oldest first.
		public static IReadOnlyList<DrawnVertex> vertices { get { return sVertices; } }

		internal static void Reset()
		{
			sVertices.Clear();
			currentMode = -1;
			currentColor = UnityEngine.Color.white;
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }

		internal static void Reset() { color = Color.white; }
	}
}
