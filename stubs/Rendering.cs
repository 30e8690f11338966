// Stand-in for the Unity engine: rendering (Renderer, SpriteRenderer, Camera, Sprite, Texture, Texture2D,
// Material, ParticleSystem, Canvas, CanvasGroup, GUI). Nothing is drawn: each part keeps what is set on
// it, the camera converts between screen and world with orthographic arithmetic, and a texture keeps
// real pixels that EncodeToPNG writes out as a real PNG.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        public int sortingOrder { get; set; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;

        public Vector2 size { get; set; }
    }

    public sealed class Sprite : Object
    {
        public Rect rect { get; private set; }
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public class Texture : Object
    {
        public virtual int width
        {
            get { return 0; }
        }

        public virtual int height
        {
            get { return 0; }
        }
    }

    // Pixels are kept as RGBA bytes, row 0 at the bottom as in the engine.
    public sealed class Texture2D : Texture
    {
        private int m_Width;
        private int m_Height;
        private byte[] m_Pixels;

        private Texture2D()
        {
            m_Pixels = new byte[0];
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = new byte[width * height * 4];
        }

        public override int width
        {
            get { return m_Width; }
        }

        public override int height
        {
            get { return m_Height; }
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height)
            {
                return;
            }
            int i = (y * m_Width + x) * 4;
            m_Pixels[i] = ToByte(color.r);
            m_Pixels[i + 1] = ToByte(color.g);
            m_Pixels[i + 2] = ToByte(color.b);
            m_Pixels[i + 3] = ToByte(color.a);
        }

        // Reads from the screen into the texture at (destX, destY). Nothing is rendered here, so
        // the screen reads as opaque black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            int w = (int)source.width;
            int h = (int)source.height;
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    SetPixel(destX + x, destY + y, Color.black);
                }
            }
        }

        // The pixels are used as they are; there is no GPU copy to upload.
        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            using (MemoryStream png = new MemoryStream())
            {
                png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);

                byte[] header = new byte[13];
                WriteBigEndian(header, 0, (uint)m_Width);
                WriteBigEndian(header, 4, (uint)m_Height);
                header[8] = 8;  // bits per channel
                header[9] = 6;  // RGBA
                WriteChunk(png, "IHDR", header);

                using (MemoryStream data = new MemoryStream())
                {
                    using (ZLibStream zlib = new ZLibStream(data, CompressionLevel.Optimal, true))
                    {
                        // PNG rows run top-down; the texture's row 0 is the bottom one.
                        for (int y = m_Height - 1; y >= 0; y--)
                        {
                            zlib.WriteByte(0);
                            zlib.Write(m_Pixels, y * m_Width * 4, m_Width * 4);
                        }
                    }
                    WriteChunk(png, "IDAT", data.ToArray());
                }

                WriteChunk(png, "IEND", new byte[0]);
                return png.ToArray();
            }
        }

        private static byte ToByte(float channel)
        {
            return (byte)Math.Round(Math.Clamp(channel, 0f, 1f) * 255f);
        }

        private static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static void WriteChunk(Stream png, string type, byte[] data)
        {
            byte[] length = new byte[4];
            WriteBigEndian(length, 0, (uint)data.Length);
            png.Write(length, 0, 4);
            byte[] typeBytes = System.Text.Encoding.ASCII.GetBytes(type);
            png.Write(typeBytes, 0, 4);
            png.Write(data, 0, data.Length);
            uint crc = Crc32(Crc32(0xFFFFFFFFu, typeBytes), data) ^ 0xFFFFFFFFu;
            byte[] crcBytes = new byte[4];
            WriteBigEndian(crcBytes, 0, crc);
            png.Write(crcBytes, 0, 4);
        }

        private static uint Crc32(uint crc, byte[] data)
        {
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
                }
            }
            return crc;
        }
    }

    public sealed class Camera : Behaviour
    {
        // The distance from the camera to its near clip plane, where a screen ray starts.
        private const float NearClipPlane = 0.3f;

        public float orthographicSize { get; set; } = 5f;

        // This stand-in only projects orthographically.
        public bool orthographic { get; set; } = true;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Object.FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        private float HalfWidth
        {
            get { return orthographicSize * Screen.width / Screen.height; }
        }

        // Screen pixels (origin bottom-left) to world; z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3(
                eye.x + (position.x / Screen.width * 2f - 1f) * HalfWidth,
                eye.y + (position.y / Screen.height * 2f - 1f) * orthographicSize,
                eye.z + position.z);
        }

        // From the near clip plane straight into the screen.
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, NearClipPlane)), Vector3.forward);
        }
    }

    public sealed class ParticleSystem : Component
    {
        // Play on awake: a system plays until stopped, while its object is active.
        private bool m_Playing = true;

        public struct MainModule
        {
            private readonly ParticleSystem m_ParticleSystem;

            internal MainModule(ParticleSystem particleSystem)
            {
                m_ParticleSystem = particleSystem;
            }

            public bool loop
            {
                get { return m_ParticleSystem.loop; }
                set { m_ParticleSystem.loop = value; }
            }
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public bool loop { get; set; } = true;

        public bool isPlaying
        {
            get { return m_Playing && gameObject.activeInHierarchy; }
        }

        public void Play()
        {
            m_Playing = true;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }

        public int sortingOrder { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;

        public bool interactable { get; set; } = true;
    }

    // The immediate-mode GUI: nothing is drawn and no one clicks.
    public class GUI
    {
        public static bool Button(Rect position, string text)
        {
            return false;
        }
    }
}
