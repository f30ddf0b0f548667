// Stand-in for Catlike Coding TextBox (asset-store text layout): only the members src/ calls. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace CatlikeCoding.TextBox
{
	/// <summary>One character of a font; layout only needs its advance.</summary>
	[Serializable]
	public class TextGlyph
	{
		public char character;
		public float advance = 1f;
	}

	/// <summary>A font without pictures: listed glyphs keep their advance, the rest use defaultAdvance.</summary>
	[Serializable]
	public class TextFont
	{
		public float defaultAdvance = 1f;
		public float lineHeight = 1.2f;
		public List<TextGlyph> glyphs = new List<TextGlyph>();

		public TextGlyph this[char c]
		{
			get
			{
				foreach (var g in glyphs)
					if (g.character == c)
						return g;
				return new TextGlyph { character = c, advance = defaultAdvance };
			}
		}
	}

	/// <summary>A style a tag like &lt;name&gt; switches to; "&lt;/&gt;" returns to the previous one.</summary>
	[Serializable]
	public class TextStyle
	{
		public string name = "Default";
		public Color color = Color.white;
		public TextFont font = new TextFont();
	}

	public class TextStyleCollection : ScriptableObject
	{
		public TextStyle[] styles = { new TextStyle() };

		internal int IndexOf(string name)
		{
			for (int i = 0; i < styles.Length; i++)
				if (styles[i].name == name)
					return i;
			return -1;
		}
	}

	/// <summary>Draws the characters of one style of a TextBox on its own Renderer (here: nothing is drawn).</summary>
	public class TextRenderer : MonoBehaviour
	{
	}

	/// <summary>The mesh of a laid-out TextBox: its bounds are the text's rectangle, hanging down from the box's origin.</summary>
	public class TextBoxMesh : MeshRenderer
	{
		public Vector2 size;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(new Vector3(size.x / 2f, -size.y / 2f, 0f)), new Vector3(size.x * s.x, size.y * s.y, 0f));
			}
		}
	}

	/// <summary>Lays text out in lines of at most width, indented by leftContour, scaled by textScale.</summary>
	public class TextBox : MonoBehaviour
	{
		public TextStyleCollection styleCollection;
		public float width = 10f;
		public float textScale = 1f;
		public Vector2[] leftContour;

		/// <summary>Read back by TextBoxController and tests: the text as set, the laid-out lines (tags removed), their size.</summary>
		[SerializeField] string source = string.Empty;
		public string text { get { return source; } }
		public List<string> lines = new List<string>();
		public Vector2 size;

		[SerializeField] List<TextRenderer> renderers = new List<TextRenderer>();

		void Awake()
		{
			Ensure();
		}

		public void SetText(string value)
		{
			source = value ?? string.Empty;
		}

		public int TextRendererCount { get { Ensure(); return renderers.Count; } }

		public TextRenderer GetTextRenderer(int index)
		{
			Ensure();
			return renderers[index];
		}

		void Ensure()
		{
			if (styleCollection == null)
				styleCollection = ScriptableObject.CreateInstance<TextStyleCollection>();
			if (GetComponent<TextBoxMesh>() == null)
				gameObject.AddComponent<TextBoxMesh>();
			while (renderers.Count < Math.Max(1, styleCollection.styles.Length))
			{
				var go = new GameObject("TextRenderer " + renderers.Count);
				go.transform.SetParent(transform, false);
				go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("TextBox/Outline"));
				renderers.Add(go.AddComponent<TextRenderer>());
			}
		}

		/// <summary>Breaks the text into lines and sizes this object's Renderer bounds to them.</summary>
		public void RenderText()
		{
			Ensure();
			var styles = styleCollection.styles;
			var stack = new Stack<int>();
			stack.Push(0);
			var chars = new List<KeyValuePair<char, int>>();
			string src = source ?? string.Empty;
			for (int i = 0; i < src.Length; i++)
			{
				int close = src[i] == '<' ? src.IndexOf('>', i) : -1;
				if (close > i)
				{
					string tag = src.Substring(i + 1, close - i - 1);
					int found = styleCollection.IndexOf(tag);
					if (tag == "/" && stack.Count > 1) { stack.Pop(); i = close; continue; }
					if (found >= 0) { stack.Push(found); i = close; continue; }
				}
				chars.Add(new KeyValuePair<char, int>(src[i], stack.Peek()));
			}

			float lineHeight = styles[0].font.lineHeight * textScale;
			lines.Clear();
			float widest = 0f;
			var line = new StringBuilder();
			float x = Indent(0);
			int start = 0;
			while (start < chars.Count)
			{
				if (chars[start].Key == '\n')
				{
					widest = EndLine(line, x, widest, out x);
					start++;
					continue;
				}
				int end = start;
				float w = 0f;
				while (end < chars.Count && chars[end].Key != '\n' && (end == start || chars[end].Key != ' ' || chars[end - 1].Key == ' '))
				{
					w += Advance(chars[end]);
					end++;
				}
				if (line.Length > 0 && x + w > width)
				{
					widest = EndLine(line, x, widest, out x);
					while (start < end && chars[start].Key == ' ')
						w -= Advance(chars[start++]);
				}
				for (int i = start; i < end; i++)
					line.Append(chars[i].Key);
				x += w;
				start = end;
			}
			if (line.Length > 0)
				widest = EndLine(line, x, widest, out x);

			size = new Vector2(widest, lines.Count * lineHeight);
			GetComponent<TextBoxMesh>().size = size;
		}

		float Advance(KeyValuePair<char, int> c)
		{
			var styles = styleCollection.styles;
			return styles[Math.Min(c.Value, styles.Length - 1)].font[c.Key].advance * textScale;
		}

		float EndLine(StringBuilder line, float x, float widest, out float nextX)
		{
			lines.Add(line.ToString().TrimEnd());
			line.Length = 0;
			nextX = Indent(lines.Count);
			return Math.Max(widest, x);
		}

		/// <summary>Left edge of a line: leftContour's x where the line's top y meets it (0 outside it).</summary>
		float Indent(int lineIndex)
		{
			if (leftContour == null)
				return 0f;
			float y = -lineIndex * styleCollection.styles[0].font.lineHeight * textScale;
			for (int i = 0; i + 1 < leftContour.Length; i++)
			{
				Vector2 a = leftContour[i], b = leftContour[i + 1];
				if (y <= a.y && y >= b.y && a.y != b.y)
					return Mathf.Lerp(a.x, b.x, (a.y - y) / (a.y - b.y));
			}
			return 0f;
		}
	}

	/// <summary>A collider that follows a text box's clipped area; src/ only adds it.</summary>
	public class ClippedTextBoxCollider3D : MonoBehaviour
	{
	}

	/// <summary>A scroll viewport over clipped text; src/ only holds a reference to it.</summary>
	public class ClipOffsetViewport : MonoBehaviour
	{
	}
}
