// Stand-in for Unity's cameras and render targets (UnityEngine): Camera (projection of world
// points to screen pixels; Render clears its target texture as its clear flags say and draws
// nothing else), RenderTexture, ImageConversion.EncodeToPNG (a real PNG of a texture's pixels)
// and UnityEngine.Rendering.SortingGroup.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    [Flags]
    public enum CameraType { Game = 1 }

    public enum CameraClearFlags { Skybox = 1, Nothing = 4 }

    public enum RenderingPath { UsePlayerSettings = -1 }

    public sealed class Camera : Behaviour
    {
        public float depth { get; set; }
        public CameraType cameraType { get; set; } = CameraType.Game;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
        public int cullingMask { get; set; } = -1;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
        public RenderTexture targetTexture { get; set; }

        int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;

        /// <summary>Pixel coordinates (origin bottom-left) of a world point; z is its distance in front of
        /// the camera. The camera looks along its transform's forward; its scale is ignored.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float aspect = (float)pixelWidth / pixelHeight;
            float halfHeight = orthographic ? orthographicSize : p.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float nx = p.x / (halfHeight * aspect), ny = p.y / halfHeight;
            return new Vector3((nx + 1f) * 0.5f * pixelWidth, (ny + 1f) * 0.5f * pixelHeight, p.z);
        }

        /// <summary>Renders once into targetTexture: Skybox (no skybox here) clears it to backgroundColor,
        /// Nothing keeps its pixels. Nothing is drawn.</summary>
        public void Render()
        {
            if (targetTexture == null) return;
            if (clearFlags == CameraClearFlags.Skybox)
                Array.Fill(targetTexture.pixels, (Color32)backgroundColor);
        }
    }

    public class RenderTexture : Texture
    {
        Color32[] m_Pixels;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        /// <summary>The render texture ReadPixels reads from; null is the screen.</summary>
        public static RenderTexture active { get; set; }

        public int depth { get; set; }

        internal Color32[] pixels => m_Pixels ??= new Color32[width * height];
    }

    public static class ImageConversion
    {
        /// <summary>A PNG of the texture (8 bits per channel; RGB for RGB24, else RGBA), top row first.</summary>
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            bool alpha = tex.format != TextureFormat.RGB24;
            int w = tex.width, h = tex.height;
            Color32[] px = tex.pixels;
            var raw = new MemoryStream();
            for (int y = h - 1; y >= 0; y--)
            {
                raw.WriteByte(0); // filter: none
                for (int x = 0; x < w; x++)
                {
                    Color32 c = px[y * w + x];
                    raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b);
                    if (alpha) raw.WriteByte(c.a);
                }
            }
            var idat = new MemoryStream();
            using (var z = new ZLibStream(idat, CompressionLevel.Optimal, true)) raw.WriteTo(z);

            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var header = new byte[13];
            WriteInt(header, 0, w);
            WriteInt(header, 4, h);
            header[8] = 8;
            header[9] = (byte)(alpha ? 6 : 2);
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", idat.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            WriteInt(head, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            s.Write(head);
            s.Write(data);
            var crc = new byte[4];
            WriteInt(crc, 0, (int)Crc32(head, 4, 4, data));
            s.Write(crc);
        }

        static uint Crc32(byte[] head, int offset, int count, byte[] data)
        {
            uint c = 0xFFFFFFFF;
            void Add(byte b)
            {
                c ^= b;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            for (int i = offset; i < offset + count; i++) Add(head[i]);
            foreach (byte b in data) Add(b);
            return c ^ 0xFFFFFFFF;
        }
    }
}

namespace UnityEngine.Rendering
{
    public sealed class SortingGroup : Behaviour
    {
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }
}

namespace UnityEngine.UI
{
    // The game imports this namespace (002_EducationUI/src/FenvaDex/Union/AdFunctionScript.cs) and
    // uses nothing from it.
    static class NamespaceMarker { }
}
