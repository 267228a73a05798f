// Part of the stand-in for the Unity engine: the rendering types. Nothing is drawn; they keep the
// state the scripts read (sprites, colours, sorting) and work out renderer bounds from the
// transform. Textures hold real pixels (PNG files are decoded for real).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		int m_Width;
		int m_Height;

		public virtual int width {
			get { return m_Width; }
			set { m_Width = value; }
		}

		public virtual int height {
			get { return m_Height; }
			set { m_Height = value; }
		}
	}

	public sealed class Texture2D : Texture
	{
		Color32[] m_Pixels;
		TextureFormat m_Format;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_Format = format;
			Resize(width, height);
		}

		public TextureFormat format {
			get { return m_Format; }
		}

		public override int width {
			get { return base.width; }
			set { throw new InvalidOperationException("Texture2D.width is read-only (use Resize)"); }
		}

		public override int height {
			get { return base.height; }
			set { throw new InvalidOperationException("Texture2D.height is read-only (use Resize)"); }
		}

		public bool Resize(int width, int height)
		{
			base.width = Math.Max(0, width);
			base.height = Math.Max(0, height);
			m_Pixels = new Color32[base.width * base.height];
			return true;
		}

		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
		{
			m_Format = format;
			return Resize(width, height);
		}

		// Pixel (0, 0) is the bottom left, as in Unity.
		public Color GetPixel(int x, int y)
		{
			if (width == 0 || height == 0)
				return Color.clear;
			// Out-of-range coordinates are always clamped to the nearest edge pixel here, whereas
			// Unity clamps or wraps them according to the texture's wrap mode.
			x = Mathf.Clamp(x, 0, width - 1);
			y = Mathf.Clamp(y, 0, height - 1);
			return m_Pixels[y * width + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= width || y >= height)
				return;
			m_Pixels[y * width + x] = color;
		}

		public Color[] GetPixels()
		{
			Color[] colors = new Color[m_Pixels.Length];
			for (int i = 0; i < colors.Length; i++)
				colors[i] = m_Pixels[i];
			return colors;
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] colors = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					colors[j * blockWidth + i] = GetPixel(x + i, y + j);
			return colors;
		}

		public void SetPixels(Color[] colors)
		{
			// An array of the wrong length is copied only as far as both arrays reach, with no
			// error, whereas Unity refuses a pixel array whose length does not match the texture.
			for (int i = 0; i < colors.Length && i < m_Pixels.Length; i++)
				m_Pixels[i] = colors[i];
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}

		/// <summary>
		/// Empty here. Unity uploads the changed pixels to the GPU, but GetPixel reads the array
		/// directly, so a change shows at once even without Apply.
		/// </summary>
		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps)
		{
		}

		/// <summary>
		/// makeNoLongerReadable is ignored, so the pixels stay readable; in Unity, passing true
		/// frees the CPU copy and later pixel reads fail.
		/// </summary>
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
		{
		}

		// Nothing is drawn, so the screen reads back as clear pixels.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int j = 0; j < (int)source.height; j++)
				for (int i = 0; i < (int)source.width; i++)
					SetPixel(destX + i, destY + j, Color.clear);
		}

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			ReadPixels(source, destX, destY);
		}

		// A PNG is decoded; a JPEG (or a PNG this reader cannot decode) gives a texture of the
		// file's size with blank pixels. Anything else is refused.
		public bool LoadImage(byte[] data)
		{
			int w, h;
			Color32[] pixels;
			if (Png.TryDecode(data, out w, out h, out pixels)) {
				Resize(w, h);
				m_Pixels = pixels;
				return true;
			}
			if (Png.TryReadSize(data, out w, out h) || Png.TryReadJpegSize(data, out w, out h)) {
				Resize(w, h);
				return true;
			}
			return false;
		}

		internal static Texture2D Blank(string name, int width, int height)
		{
			Texture2D t = new Texture2D(width, height);
			t.name = name;
			return t;
		}
	}

	public sealed class Sprite : Object
	{
		Texture2D m_Texture;
		Rect m_Rect;
		Vector2 m_Pivot;
		float m_PixelsPerUnit;

		Sprite()
		{
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return Create(texture, rect, pivot, 100f);
		}

		// pivot is normalized (0.5, 0.5 is the centre); pixelsPerUnit gives the world size.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			Sprite s = new Sprite();
			s.m_Texture = texture;
			s.m_Rect = rect;
			s.m_Pivot = pivot;
			s.m_PixelsPerUnit = pixelsPerUnit > 0f ? pixelsPerUnit : 100f;
			s.name = texture == null ? "" : texture.name;
			return s;
		}

		public Texture2D texture {
			get { return m_Texture; }
		}

		public Rect rect {
			get { return m_Rect; }
		}

		// In pixels from the rect's bottom left, as Unity gives it.
		public Vector2 pivot {
			get { return new Vector2(m_Pivot.x * m_Rect.width, m_Pivot.y * m_Rect.height); }
		}

		public float pixelsPerUnit {
			get { return m_PixelsPerUnit; }
		}

		// Local bounds in world units, around the pivot.
		public Bounds bounds {
			get {
				Vector3 size = new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0f);
				Vector3 center = new Vector3((0.5f - m_Pivot.x) * size.x, (0.5f - m_Pivot.y) * size.y, 0f);
				return new Bounds(center, size);
			}
		}

		internal static Sprite Blank(string name, int width, int height)
		{
			Sprite s = Create(Texture2D.Blank(name, width, height), new Rect(0f, 0f, width, height), new Vector2(0.5f, 0.5f), 100f);
			s.name = name;
			return s;
		}
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		Shader()
		{
		}

		/// <summary>
		/// Any name gives a shader, made on first use and reused afterwards, whereas Unity's
		/// Shader.Find returns null for a shader it does not know.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader s;
			if (!s_Shaders.TryGetValue(name, out s)) {
				s = new Shader();
				s.name = name;
				s_Shaders[name] = s;
			}
			return s;
		}

		internal static void Reset()
		{
			s_Shaders.Clear();
		}
	}

	public class Material : Object
	{
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

		public Shader shader { get; set; }
		public int renderQueue { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; }

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader == null ? "" : shader.name;
			mainTextureScale = Vector2.one;
			renderQueue = 2000;
		}

		public Material(Material source)
		{
			name = source.name;
			CopyPropertiesFromMaterial(source);
		}

		public void CopyPropertiesFromMaterial(Material mat)
		{
			shader = mat.shader;
			renderQueue = mat.renderQueue;
			mainTextureOffset = mat.mainTextureOffset;
			mainTextureScale = mat.mainTextureScale;
			m_Colors = new Dictionary<string, Color>(mat.m_Colors);
			m_Floats = new Dictionary<string, float>(mat.m_Floats);
			m_Textures = new Dictionary<string, Texture>(mat.m_Textures);
		}

		public Color color {
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture {
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Color GetColor(string propertyName)
		{
			Color c;
			return m_Colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}

		public void SetColor(string propertyName, Color color)
		{
			m_Colors[propertyName] = color;
		}

		public float GetFloat(string propertyName)
		{
			float f;
			return m_Floats.TryGetValue(propertyName, out f) ? f : 0f;
		}

		public void SetFloat(string propertyName, float value)
		{
			m_Floats[propertyName] = value;
		}

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return m_Textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			m_Textures[propertyName] = texture;
		}
	}

	// Draws nothing. Bounds are the renderer's local box placed by the transform (position and
	// lossy scale; rotation ignored): a unit square for a plain renderer, the sprite's size for a
	// SpriteRenderer.
	public class Renderer : Component
	{
		bool m_Enabled = true;
		Material m_Material;
		Material[] m_Materials;

		public int sortingOrder;
		public string sortingLayerName = "Default";

		public bool enabled {
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public Material sharedMaterial {
			get { return m_Material; }
			set {
				m_Material = value;
				m_Materials = null;
			}
		}

		public Material material {
			// On first read this makes a material with the "Sprites/Default" shader, then hands
			// back the very object held as sharedMaterial. Unity's material getter gives the
			// renderer its own copy instead, so here an edit reaches every renderer sharing that
			// material.
			get {
				if (m_Material == null)
					m_Material = new Material(Shader.Find("Sprites/Default"));
				return m_Material;
			}
			set { sharedMaterial = value; }
		}

		public Material[] materials {
			get {
				// The array holds the same material object and is not copied, whereas Unity's
				// materials getter returns per-renderer copies.
				if (m_Materials == null)
					m_Materials = new Material[] { material };
				return m_Materials;
			}
			set {
				m_Materials = value;
				m_Material = value != null && value.Length > 0 ? value[0] : null;
			}
		}

		internal virtual Bounds LocalBounds {
			get { return new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f)); }
		}

		public Bounds bounds {
			get {
				Bounds local = LocalBounds;
				Transform t = transform;
				if (t == null)
					return local;
				Vector3 scale = t.lossyScale;
				Vector3 size = Vector3.Scale(local.size, scale);
				size = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z));
				Vector3 center = t.position + Vector3.Scale(local.center, scale);
				return new Bounds(center, size);
			}
		}
	}

	public sealed class MeshRenderer : Renderer
	{
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		// No sprite gives an empty box at the object's position.
		internal override Bounds LocalBounds {
			get { return sprite == null ? new Bounds(Vector3.zero, Vector3.zero) : sprite.bounds; }
		}
	}
}
