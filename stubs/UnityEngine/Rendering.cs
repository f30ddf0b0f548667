// Stand-in for the Unity engine (UnityEngine): renderers, sprites, textures, materials and shaders. They keep
// their state and report it; nothing is drawn. Missing art is a blank placeholder.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum SpriteDrawMode { Simple, Sliced, Tiled }

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static int PropertyToID(string name) { return name.GetHashCode(); }
	}

	public class Material : Object
	{
		[NonSerialized] Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public int renderQueue = 2000;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; props = new Dictionary<string, object>(source.props); name = source.name; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		T Get<T>(string k, T d) { object v; return props.TryGetValue(k, out v) && v is T ? (T)v : d; }
		public void SetColor(string k, Color c) { props[k] = c; }
		public Color GetColor(string k) { return Get(k, Color.white); }
		public void SetFloat(string k, float f) { props[k] = f; }
		public float GetFloat(string k) { return Get(k, 0f); }
		public void SetInt(string k, int i) { props[k] = (float)i; }
		public int GetInt(string k) { return (int)Get(k, 0f); }
		public void SetVector(string k, Vector4 v) { props[k] = v; }
		public Vector4 GetVector(string k) { return Get(k, Vector4.zero); }
		public void SetTexture(string k, Texture t) { props[k] = t; }
		public Texture GetTexture(string k) { return Get<Texture>(k, null); }
		public void SetTextureOffset(string k, Vector2 o) { props[k + "_ST_offset"] = o; }
		public Vector2 GetTextureOffset(string k) { return Get(k + "_ST_offset", Vector2.zero); }
		public void SetTextureScale(string k, Vector2 o) { props[k + "_ST_scale"] = o; }
		public Vector2 GetTextureScale(string k) { return Get(k + "_ST_scale", Vector2.one); }
		public bool HasProperty(string k) { return props.ContainsKey(k); }
		public void EnableKeyword(string k) { props["kw:" + k] = 1f; }
		public void DisableKeyword(string k) { props.Remove("kw:" + k); }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public TextureFormat format = TextureFormat.RGBA32;
		public Texture2D(int width, int height) { Resize(width, height); }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }
		public static Texture2D whiteTexture { get { Texture2D t = new Texture2D(4, 4); for (int i = 0; i < t.pixels.Length; i++) t.pixels[i] = Color.white; return t; } }
		public static Texture2D blackTexture { get { Texture2D t = new Texture2D(4, 4); for (int i = 0; i < t.pixels.Length; i++) t.pixels[i] = Color.black; return t; } }
		public bool Resize(int w, int h) { width = w; height = h; pixels = new Color[Math.Max(0, w * h)]; return true; }
		public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] c) { pixels = (Color[])c.Clone(); }
		public Color32[] GetPixels32() { return Array.ConvertAll(pixels, c => (Color32)c); }
		public void SetPixels32(Color32[] c) { pixels = Array.ConvertAll(c, x => (Color)x); }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		// Image decoding isn't rebuilt: the PNG header gives the size, and the pixels stay blank.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			Resize((data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19], (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23]);
			encoded = (byte[])data.Clone();
			return true;
		}
		[NonSerialized] byte[] encoded;
		public byte[] EncodeToPNG() { return encoded ?? new byte[0]; }
		public void ReadPixels(Rect source, int destX, int destY) { }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public static RenderTexture active { get; set; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }
		// The nine-slice border from the import settings; sprites made here have none.
		public Vector4 border { get; private set; }
		public Bounds bounds { get { return new Bounds(new Vector3((rect.width / 2f - pivot.x) / pixelsPerUnit, (rect.height / 2f - pivot.y) / pixelsPerUnit, 0), new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); } }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture == null ? "" : texture.name };
		}
		// A blank placeholder for art the project doesn't hold.
		internal static Sprite Blank(string name) { Sprite s = Create(new Texture2D(100, 100) { name = name }, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f)); s.name = name; return s; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public int sortingLayerID;
		[NonSerialized] Material instance;
		public Material sharedMaterial;
		public Material material
		{
			get { if (instance == null) { instance = sharedMaterial == null ? new Material((Shader)null) : new Material(sharedMaterial); sharedMaterial = instance; } return instance; }
			set { instance = value; sharedMaterial = value; }
		}
		public Material[] materials { get { return new[] { material }; } set { material = value.Length > 0 ? value[0] : null; } }
		public Material[] sharedMaterials { get { return new[] { sharedMaterial }; } set { sharedMaterial = value.Length > 0 ? value[0] : null; } }
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class MeshRenderer : Renderer { }

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
		public SpriteDrawMode drawMode;
		public Vector2 size = Vector2.one;
		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return new Bounds(transform.position, Vector3.zero);
				Bounds b = sprite.bounds;
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(b.center), new Vector3(Mathf.Abs(b.size.x * s.x), Mathf.Abs(b.size.y * s.y), 0));
			}
		}
	}

	public class TextAsset : Object
	{
		[SerializeField] string content = "";
		[NonSerialized] byte[] raw;
		public TextAsset() { }
		public TextAsset(string text) { content = text; }
		internal static TextAsset FromBytes(string name, byte[] data) { return new TextAsset(System.Text.Encoding.UTF8.GetString(data)) { raw = data, name = name }; }
		public string text { get { return content; } }
		public byte[] bytes { get { return raw ?? System.Text.Encoding.UTF8.GetBytes(content); } }
		public override string ToString() { return content; }
	}
}

namespace UnityEngine
{
	public enum LightType { Spot, Directional, Point }
	public sealed class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1f;
		public float range = 10f;
	}

	// Editor drawing: nothing is drawn.
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public class UnityException : System.Exception { public UnityException() { } public UnityException(string message) : base(message) { } }
	public class MissingReferenceException : System.Exception { public MissingReferenceException() { } public MissingReferenceException(string message) : base(message) { } }
}
