// Stand-in for the Unity engine: textures, sprites, materials and shaders holding their data (pixels, colours); nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, BGRA32 = 14, RHalf = 15, RGHalf = 16, RGBAHalf = 17, RFloat = 18, RGFloat = 19, RGBAFloat = 20, R8 = 63 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7, ARGBFloat = 11, RFloat = 14, DefaultHDR = 9, RGB111110Float = 22 }
    public enum RenderTextureReadWrite { Default = 0, Linear = 1, sRGB = 2 }
    public enum SpriteMeshType { FullRect = 0, Tight = 1 }

    public class Texture : Object
    {
        protected int m_Width, m_Height;
        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public float mipMapBias { get; set; }
        public int anisoLevel { get; set; } = 1;
        public UnityEngine.Rendering.TextureDimension dimension { get; set; } = UnityEngine.Rendering.TextureDimension.Tex2D;
        public Vector2 texelSize => new Vector2(m_Width > 0 ? 1f / m_Width : 0f, m_Height > 0 ? 1f / m_Height : 0f);
    }

    /// <summary>A texture with a real pixel buffer (RGBA colours, rows from the bottom as in Unity).</summary>
    public class Texture2D : Texture
    {
        Color[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            format = textureFormat;
            Allocate(width, height);
        }

        public TextureFormat format { get; private set; }
        /// <summary>
        /// Always true in this stub; in Unity it is false once the texture has been made
        /// non-readable, for example through Apply with makeNoLongerReadable set to true.
        /// </summary>
        public bool isReadable => true;
        /// <summary>
        /// Fixed at 1 in this stub, and the mipChain constructor argument is ignored; in Unity a
        /// texture created with a mip chain reports every level of that chain.
        /// </summary>
        public int mipmapCount => 1;

        void Allocate(int w, int h)
        {
            m_Width = w; m_Height = h;
            m_Pixels = new Color[Math.Max(0, w * h)];
        }

        internal override Object CloneAsset()
        {
            var copy = (Texture2D)base.CloneAsset();
            copy.m_Pixels = (Color[])m_Pixels.Clone();
            return copy;
        }

        public bool Reinitialize(int width, int height) { Allocate(width, height); return true; }
        public bool Reinitialize(int width, int height, TextureFormat format, bool hasMipMap) { this.format = format; Allocate(width, height); return true; }
        public bool Resize(int width, int height) => Reinitialize(width, height);

        int Index(int x, int y)
        {
            x = Mathf.Clamp(x, 0, m_Width - 1);
            y = Mathf.Clamp(y, 0, m_Height - 1);
            return y * m_Width + x;
        }

        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) m_Pixels[y * m_Width + x] = color; }
        /// <summary>
        /// Out-of-range coordinates are always clamped here, whatever wrapMode says; Unity clamps
        /// or repeats them according to the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) => m_Pixels.Length == 0 ? Color.clear : m_Pixels[Index(x, y)];
        /// <summary>
        /// This stub returns the single nearest pixel by truncating u and v, unlike Unity, which
        /// blends the neighbouring pixels bilinearly.
        /// </summary>
        public Color GetPixelBilinear(float u, float v) => GetPixel((int)(u * m_Width), (int)(v * m_Height));
        public Color[] GetPixels() => (Color[])m_Pixels.Clone();
        public void SetPixels(Color[] colors) => Array.Copy(colors, m_Pixels, Math.Min(colors.Length, m_Pixels.Length));
        public Color32[] GetPixels32() => Array.ConvertAll(m_Pixels, c => (Color32)c);
        public void SetPixels32(Color32[] colors) { for (int i = 0; i < colors.Length && i < m_Pixels.Length; i++) m_Pixels[i] = colors[i]; }
        /// <summary>
        /// Empty in this stub; in Unity, Apply uploads pixel changes to the GPU. Here, edits made
        /// through SetPixel are visible to GetPixel straight away.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }

        int BytesPerPixel => format switch
        {
            TextureFormat.RGB24 => 3,
            TextureFormat.Alpha8 or TextureFormat.R8 => 1,
            TextureFormat.RFloat => 4,
            TextureFormat.RGBAFloat => 16,
            _ => 4,
        };

        /// <summary>Fills the pixels from raw bytes laid out in the texture's format.</summary>
        public void LoadRawTextureData(byte[] data) => FromBytes(data, 0);
        public void LoadRawTextureData(IntPtr data, int size)
        {
            var bytes = new byte[size];
            System.Runtime.InteropServices.Marshal.Copy(data, bytes, 0, size);
            FromBytes(bytes, 0);
        }
        public void SetPixelData<T>(T[] data, int mipLevel, int sourceDataStartIndex = 0) where T : struct
        {
            var bytes = System.Runtime.InteropServices.MemoryMarshal.AsBytes(new ReadOnlySpan<T>(data, sourceDataStartIndex, data.Length - sourceDataStartIndex)).ToArray();
            FromBytes(bytes, 0);
        }

        void FromBytes(byte[] d, int offset)
        {
            int bpp = BytesPerPixel;
            for (int i = 0; i < m_Pixels.Length && offset + (i + 1) * bpp <= d.Length; i++)
            {
                int o = offset + i * bpp;
                m_Pixels[i] = format switch
                {
                    TextureFormat.RGB24 => new Color32(d[o], d[o + 1], d[o + 2], 255),
                    TextureFormat.ARGB32 => new Color32(d[o + 1], d[o + 2], d[o + 3], d[o]),
                    TextureFormat.BGRA32 => new Color32(d[o + 2], d[o + 1], d[o], d[o + 3]),
                    TextureFormat.Alpha8 => new Color32(255, 255, 255, d[o]),
                    TextureFormat.R8 => new Color32(d[o], 0, 0, 255),
                    TextureFormat.RFloat => new Color(BitConverter.ToSingle(d, o), 0f, 0f, 1f),
                    TextureFormat.RGBAFloat => new Color(BitConverter.ToSingle(d, o), BitConverter.ToSingle(d, o + 4), BitConverter.ToSingle(d, o + 8), BitConverter.ToSingle(d, o + 12)),
                    _ => new Color32(d[o], d[o + 1], d[o + 2], d[o + 3]),
                };
            }
        }

        /// <summary>
        /// Always four RGBA bytes per pixel with one level, whatever the format; Unity returns the
        /// bytes in the texture's own format, including its mip levels.
        /// </summary>
        public byte[] GetRawTextureData()
        {
            var bytes = new byte[m_Pixels.Length * 4];
            for (int i = 0; i < m_Pixels.Length; i++)
            {
                Color32 c = m_Pixels[i];
                bytes[i * 4] = c.r; bytes[i * 4 + 1] = c.g; bytes[i * 4 + 2] = c.b; bytes[i * 4 + 3] = c.a;
            }
            return bytes;
        }

        /// <summary>Copies from the active render texture; nothing is rendered, so its pixels are copied as they are.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            // When no render texture is active, this stub writes black; Unity reads from the
            // screen instead.
            var rt = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, rt != null ? rt.GetPixel((int)source.x + x, (int)source.y + y) : Color.black);
        }

        /// <summary>
        /// A new 4x4 texture is built on each access here; Unity returns one shared built-in
        /// texture.
        /// </summary>
        public static Texture2D whiteTexture { get { var t = new Texture2D(4, 4); for (int i = 0; i < 16; i++) t.m_Pixels[i] = Color.white; return t; } }
        public static Texture2D blackTexture { get { var t = new Texture2D(4, 4); for (int i = 0; i < 16; i++) t.m_Pixels[i] = Color.black; return t; } }
    }

    /// <summary>A render target: holds a pixel buffer that only ReadPixels and Graphics copies touch, since nothing renders.</summary>
    public class RenderTexture : Texture
    {
        Color[] m_Pixels = new Color[0];
        bool m_Created;

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { m_Width = width; m_Height = height; this.depth = depth; this.format = format; }
        public RenderTexture(int width, int height, int depth, UnityEngine.Experimental.Rendering.GraphicsFormat format) : this(width, height, depth) { graphicsFormat = format; }
        /// <summary>
        /// readWrite is ignored in this stub; in Unity it chooses between linear and sRGB
        /// conversion.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) : this(width, height, depth, format) { }

        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public UnityEngine.Experimental.Rendering.GraphicsFormat graphicsFormat { get; set; }
        public int antiAliasing { get; set; } = 1;
        public bool autoGenerateMips { get; set; } = true;
        public bool useMipMap { get; set; }
        public bool useDynamicScale { get; set; }
        public bool enableRandomWrite { get; set; }

        public bool Create() { m_Pixels = new Color[m_Width * m_Height]; m_Created = true; return true; }
        public bool IsCreated() => m_Created;
        public void Release() { m_Created = false; m_Pixels = new Color[0]; }
        public void DiscardContents() { }

        internal Color GetPixel(int x, int y) => x >= 0 && y >= 0 && x < m_Width && y < m_Height && m_Pixels.Length == m_Width * m_Height ? m_Pixels[y * m_Width + x] : Color.black;

        internal override Object CloneAsset()
        {
            var copy = (RenderTexture)base.CloneAsset();
            copy.m_Pixels = (Color[])m_Pixels.Clone();
            return copy;
        }

        /// <summary>
        /// Every call here allocates a new render texture; Unity hands out textures from a pool
        /// that ReleaseTemporary returns them to.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0) => new RenderTexture(width, height, depthBuffer);
        public static void ReleaseTemporary(RenderTexture temp) => temp?.Release();
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
        public bool isFrontFacing { get; internal set; }
    }

    /// <summary>No camera device is read: there are no devices, and a texture never starts playing.</summary>
    public sealed class WebCamTexture : Texture
    {
        public WebCamTexture() { }
        public WebCamTexture(string deviceName) { this.deviceName = deviceName; }
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight) : this(deviceName) { this.requestedWidth = requestedWidth; this.requestedHeight = requestedHeight; }
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS) : this(deviceName, requestedWidth, requestedHeight) { this.requestedFPS = requestedFPS; }

        /// <summary>
        /// Always empty in this stub; Unity lists the cameras attached to the device.
        /// </summary>
        public static WebCamDevice[] devices => new WebCamDevice[0];
        public string deviceName { get; set; }
        public int requestedWidth { get; set; }
        public int requestedHeight { get; set; }
        public float requestedFPS { get; set; }
        public bool isPlaying { get; private set; }
        public bool didUpdateThisFrame => false;
        /// <summary>
        /// Only logs an error in this stub, so isPlaying stays false; Unity starts capturing from
        /// the named camera.
        /// </summary>
        public void Play() { Debug.LogError($"Could not start graph: no webcam device '{deviceName}'."); }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
        public Color32[] GetPixels32() => new Color32[m_Width * m_Height];
    }

    public sealed class Sprite : Object
    {
        Sprite() { }
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Vector4 border { get; private set; }
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude = 0, SpriteMeshType meshType = SpriteMeshType.Tight)
            => Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType, Vector4.zero);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
            => new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, border = border, name = texture != null ? texture.name : "" };
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        Shader() { }
        /// <summary>Every shader name is found: the shader only carries its name, since nothing renders.</summary>
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name)
        {
            lock (s_Ids)
            {
                if (!s_Ids.TryGetValue(name, out var id)) s_Ids[name] = id = s_Ids.Count + 1;
                return id;
            }
        }
        public static string IdToName(int id) { lock (s_Ids) foreach (var p in s_Ids) if (p.Value == id) return p.Key; return null; }
        /// <summary>
        /// Fixed at 2000 in this stub; Unity takes the value from the shader's own queue setting.
        /// </summary>
        public int renderQueue => 2000;
    }

    /// <summary>A material: a shader and the named values set on it.</summary>
    public class Material : Object
    {
        Dictionary<string, object> m_Values = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            m_Values = new Dictionary<string, object>(source.m_Values);
            renderQueue = source.renderQueue;
        }

        internal override Object CloneAsset() => new Material(this) { name = name };

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public Vector2 mainTextureOffset { get; set; }

        static string N(int id) => Shader.IdToName(id) ?? id.ToString();
        T Get<T>(string key, T fallback) => m_Values.TryGetValue(key, out var v) && v is T t ? t : fallback;

        public bool HasProperty(string name) => m_Values.ContainsKey(name);
        public bool HasProperty(int nameID) => HasProperty(N(nameID));
        public void SetColor(string name, Color value) => m_Values[name] = value;
        public void SetColor(int nameID, Color value) => SetColor(N(nameID), value);
        public Color GetColor(string name) => Get(name, Color.white);
        public Color GetColor(int nameID) => GetColor(N(nameID));
        public void SetFloat(string name, float value) => m_Values[name] = value;
        public void SetFloat(int nameID, float value) => SetFloat(N(nameID), value);
        public float GetFloat(string name) => Get(name, 0f);
        public float GetFloat(int nameID) => GetFloat(N(nameID));
        public void SetInt(string name, int value) => m_Values[name] = (float)value;
        public void SetInt(int nameID, int value) => SetInt(N(nameID), value);
        public void SetInteger(string name, int value) => SetInt(name, value);
        public int GetInt(string name) => (int)GetFloat(name);
        public void SetTexture(string name, Texture value) => m_Values[name] = value;
        public void SetTexture(int nameID, Texture value) => SetTexture(N(nameID), value);
        public Texture GetTexture(string name) => Get<Texture>(name, null);
        public Texture GetTexture(int nameID) => GetTexture(N(nameID));
        public void SetVector(string name, Vector4 value) => m_Values[name] = value;
        public void SetVector(int nameID, Vector4 value) => SetVector(N(nameID), value);
        public Vector4 GetVector(string name) => Get(name, Vector4.zero);
        public void SetMatrix(string name, Matrix4x4 value) => m_Values[name] = value;
        public void SetVectorArray(string name, Vector4[] values) => m_Values[name] = (Vector4[])values.Clone();
        public void SetVectorArray(string name, List<Vector4> values) => m_Values[name] = values.ToArray();
        public void SetFloatArray(string name, float[] values) => m_Values[name] = (float[])values.Clone();
        public void EnableKeyword(string keyword) => m_Values["keyword:" + keyword] = true;
        public void DisableKeyword(string keyword) => m_Values.Remove("keyword:" + keyword);
        public bool IsKeywordEnabled(string keyword) => m_Values.ContainsKey("keyword:" + keyword);
    }

    /// <summary>PNG files through the StbImage packages (LoadImage reads PNG, JPEG, BMP, TGA).</summary>
    public static class ImageConversion
    {
        public static bool LoadImage(this Texture2D tex, byte[] data) => LoadImage(tex, data, false);
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable)
        {
            if (tex == null || data == null || data.Length == 0) return false;
            StbImageSharp.ImageResult image;
            try { image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            tex.Reinitialize(image.Width, image.Height, TextureFormat.RGBA32, false);
            var pixels = new Color32[image.Width * image.Height];
            for (int y = 0; y < image.Height; y++)
                for (int x = 0; x < image.Width; x++)
                {
                    int o = ((image.Height - 1 - y) * image.Width + x) * 4;
                    pixels[y * image.Width + x] = new Color32(image.Data[o], image.Data[o + 1], image.Data[o + 2], image.Data[o + 3]);
                }
            tex.SetPixels32(pixels);
            return true;
        }

        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            int w = tex.width, h = tex.height;
            var pixels = tex.GetPixels32();
            var data = new byte[w * h * 4];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    var c = pixels[y * w + x];
                    int o = ((h - 1 - y) * w + x) * 4;
                    data[o] = c.r; data[o + 1] = c.g; data[o + 2] = c.b; data[o + 3] = c.a;
                }
            using var stream = new System.IO.MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(data, w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }
    }
}
