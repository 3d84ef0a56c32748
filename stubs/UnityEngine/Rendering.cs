// Stand-in for Unity's rendering components (UnityEngine): renderers, meshes, materials, textures,
// sprites, fonts and TextMesh. Nothing is drawn; the values the game sets (and the pixels a texture
// reads) are kept for it to read.
namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0, MiddleCenter = 4 }

    public class Renderer : Component
    {
        Material m_Material;
        bool m_Instanced;

        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        /// <summary>As in Unity, the first read gives the renderer its own copy of the assigned material.</summary>
        public Material material
        {
            get
            {
                if (!m_Instanced) m_Material = m_Material == null ? new Material((Shader)null) : new Material(m_Material);
                m_Instanced = true;
                return m_Material;
            }
            set { m_Material = value; m_Instanced = false; }
        }
    }

    public class MeshRenderer : Renderer { }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];
        public Color32[] colors32 { get; set; } = new Color32[0];

        /// <summary>A hint for the GPU upload in Unity; nothing to do here.</summary>
        public void MarkDynamic() { }

        public void Clear()
        {
            vertices = new Vector3[0];
            uv = new Vector2[0];
            triangles = new int[0];
            colors32 = new Color32[0];
        }
    }

    public sealed class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; }

        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    /// <summary>Pixels are kept (rows bottom-up, as in Unity), created blank on first write.</summary>
    public class Texture2D : Texture
    {
        Color32[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
        }

        public TextureFormat format { get; }

        internal Color32[] pixels => m_Pixels ??= new Color32[width * height];

        /// <summary>Copies the rect (pixels, origin bottom-left) of the active render texture, or of the
        /// blank screen when none is active, to (destX, destY). Only the part inside both is copied.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            int srcW = rt != null ? rt.width : Screen.width, srcH = rt != null ? rt.height : Screen.height;
            int x0 = (int)source.x, y0 = (int)source.y, w = (int)source.width, h = (int)source.height;
            if (x0 < 0 || y0 < 0 || x0 + w > srcW || y0 + h > srcH) Debug.LogError("Trying to read pixel out of bounds");
            Color32[] dst = pixels;
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int sx = x0 + x, sy = y0 + y, dx = destX + x, dy = destY + y;
                    if (sx < 0 || sy < 0 || sx >= srcW || sy >= srcH || dx < 0 || dy < 0 || dx >= width || dy >= height) continue;
                    dst[dy * width + dx] = rt != null ? rt.pixels[sy * srcW + sx] : default;
                }
        }

        /// <summary>Uploads to the GPU in Unity; the pixels here are already where they are read from.</summary>
        public void Apply() { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; set; }
        public Rect rect { get; set; }
        public Vector2 pivot { get; set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot };
    }

    public sealed class Font : Object
    {
        public Font(string name) { this.name = name; }

        public Material material { get; set; } = new Material((Shader)null);
    }

    /// <summary>A TextMesh needs a MeshRenderer beside it, which adding one brings (RequireComponent in Unity).</summary>
    public sealed class TextMesh : Component
    {
        public Font font { get; set; }
        public string text { get; set; }
        public int fontSize { get; set; }
        public Color color { get; set; } = Color.white;
        public TextAnchor anchor { get; set; }
    }
}
