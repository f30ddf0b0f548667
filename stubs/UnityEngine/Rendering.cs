// Stand-in for the Unity engine (UnityEngine): renderers, sprites, textures, materials and shaders. They keep
// their state and report it; nothing is drawn. Missing art is a blank placeholder.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Any name gives a new shader in this stub, unlike Unity, whose Shader.Find gives null for a
	/// shader it can't find.
	/// </summary>
	public enum TextureFormat { RGB24 = 3 }

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		[NonSerialized] Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; props = new Dictionary<string, object>(source.props); name = source.name; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		T Get<T>(string k, T d) { object v; return props.TryGetValue(k, out v) && v is T ? (T)v : d; }
		public void SetColor(string k, Color c) { props[k] = c; }
		public Color GetColor(string k) { return Get(k, Color.white); }
		public float GetFloat(string k) { return Get(k, 0f); }
		public void SetTexture(string k, Texture t) { props[k] = t; }
		public Texture GetTexture(string k) { return Get<Texture>(k, null); }
		public void SetTextureOffset(string k, Vector2 o) { props[k + "_ST_offset"] = o; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { Resize(width, height); }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public bool Resize(int w, int h) { width = w; height = h; return true; }
		// Image decoding isn't rebuilt: the PNG header gives the size, and the pixels stay blank.
		public bool LoadImage(byte[] data)
		{
			// Only data with the PNG signature letters loads, so JPG data gives false here, while
			// Unity's LoadImage also decodes JPG.
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			Resize((data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19], (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23]);
			encoded = (byte[])data.Clone();
			return true;
		}
		[NonSerialized] byte[] encoded;
		/// <summary>
		/// This gives back the bytes last loaded, or an empty array, rather than encoding the
		/// current pixels as Unity does.
		/// </summary>
		public byte[] EncodeToPNG() { return encoded ?? new byte[0]; }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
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
		[NonSerialized] Material instance;
		public Material sharedMaterial;
		public Material material
		{
			get { if (instance == null) { instance = sharedMaterial == null ? new Material((Shader)null) : new Material(sharedMaterial); sharedMaterial = instance; } return instance; }
			set { instance = value; sharedMaterial = value; }
		}
		/// <summary>
		/// A box at the position sized by the lossy scale, unlike Unity, where a renderer's bounds
		/// come from what it draws.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class MeshRenderer : Renderer { }

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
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
		public TextAsset() { }
		public TextAsset(string text) { content = text; }
		internal static TextAsset FromBytes(string name, byte[] data) { return new TextAsset(System.Text.Encoding.UTF8.GetString(data)) { name = name }; }
		public string text { get { return content; } }
		public override string ToString() { return content; }
	}
}

namespace UnityEngine
{
	public sealed class Light : Behaviour
	{
		public Color color = Color.white;
	}

	// Editor drawing: nothing is drawn.
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public class MissingReferenceException : System.Exception { public MissingReferenceException() { } }
}
