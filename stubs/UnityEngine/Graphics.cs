// Stand-in for the engine's rendering, animation and audio components. Nothing is drawn or heard:
// a camera's Render fills its target with the background colour, Texture2D writes real PNG files,
// Animator runs a small event table that stands for its clips' animation events, and the audio
// and animation components record what they were asked to play.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Color backgroundColor = new Color(0.2f, 0.3f, 0.5f);
        public RenderTexture targetTexture;

        /// <summary>The first enabled camera in the scene.</summary>
        public static Camera main
        {
            // Takes the first active and enabled camera of any tag, unlike Unity, which looks only
            // at cameras tagged MainCamera.
            get { return (Camera)EngineLoop.components.FirstOrDefault(c => c is Camera && c.isActiveAndEnabled); }
        }

        public void Render()
        {
            if (targetTexture != null)
            {
                for (int i = 0; i < targetTexture.pixels.Length; i++)
                {
                    targetTexture.pixels[i] = backgroundColor;
                }
            }
        }

        /// <summary>For an orthographic view straight down the z axis: (0, 0) bottom left, (1, 1) top right.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            float halfHeight = orthographicSize, halfWidth = orthographicSize * Screen.width / Screen.height;
            return new Vector3((position.x - eye.x) / (2 * halfWidth) + 0.5f, (position.y - eye.y) / (2 * halfHeight) + 0.5f, position.z - eye.z);
        }
    }

    public class RenderTexture : Object
    {
        internal readonly int width;
        internal readonly int height;
        internal readonly Color32[] pixels;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        public static RenderTexture active { get; set; }
    }

    public class Texture2D : Object
    {
        private readonly int width;
        private readonly int height;
        private readonly Color32[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        /// <summary>Copies a rectangle of the active render target to (destX, destY).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
                    if (rt != null && sx < rt.width && sy < rt.height && dx < width && dy < height)
                    {
                        pixels[dy * width + dx] = rt.pixels[sy * rt.width + sx];
                    }
                }
            }
        }

        /// <summary>
        /// Empty in this stub, unlike Unity, where Apply uploads the changed pixels to the GPU;
        /// here EncodeToPNG reads the pixel array without it.
        /// </summary>
        public void Apply()
        {
        }

        /// <summary>An 8-bit RGB PNG of the pixels, bottom row last.</summary>
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color32 p = pixels[y * width + x];
                    raw.WriteByte(p.r);
                    raw.WriteByte(p.g);
                    raw.WriteByte(p.b);
                }
            }
            byte[] data = raw.ToArray();
            var zlib = new MemoryStream();
            zlib.WriteByte(0x78);
            zlib.WriteByte(0x01);
            using (var deflate = new DeflateStream(zlib, CompressionMode.Compress, true))
            {
                deflate.Write(data, 0, data.Length);
            }
            uint a = 1, b = 0;
            foreach (byte d in data)
            {
                a = (a + d) % 65521;
                b = (b + a) % 65521;
            }
            WriteInt(zlib, (b << 16) | a);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new MemoryStream();
            WriteInt(header, (uint)width);
            WriteInt(header, (uint)height);
            header.Write(new byte[] { 8, 2, 0, 0, 0 }, 0, 5);
            Chunk(png, "IHDR", header.ToArray());
            Chunk(png, "IDAT", zlib.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteInt(Stream s, uint v)
        {
            s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4);
        }

        private static void Chunk(Stream png, string type, byte[] data)
        {
            WriteInt(png, (uint)data.Length);
            byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            png.Write(body, 0, body.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte d in body)
            {
                crc ^= d;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            WriteInt(png, ~crc);
        }
    }

    public class Material : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];

        public Material material
        {
            // Returns the shared first material itself, unlike Unity, whose getter hands back a
            // copy made for this renderer.
            get { return sharedMaterials.FirstOrDefault(); }
            set { sharedMaterials = new[] { value }; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        public Mesh mesh
        {
            // Returns the shared mesh itself, unlike Unity, whose getter first duplicates the
            // shared mesh for this filter.
            get { return sharedMesh; }
            set { sharedMesh = value; }
        }
    }

    public class Mesh : Object
    {
        private List<int[]> subMeshes = new List<int[]> { new int[0] };

        public Vector3[] vertices = new Vector3[0];
        public Color[] colors = new Color[0];

        public int subMeshCount
        {
            get { return subMeshes.Count; }
        }

        /// <summary>Every sub-mesh's triangles together; setting it leaves one sub-mesh.</summary>
        public int[] triangles
        {
            get { return subMeshes.SelectMany(t => t).ToArray(); }
            set { subMeshes = new List<int[]> { value }; }
        }

        public int[] GetTriangles(int submesh)
        {
            return subMeshes[submesh];
        }
    }

    public class ParticleSystem : Component
    {
        internal bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Animation : Behaviour
    {
        internal string playing;
        public WrapMode wrapMode;

        public bool Play(string animation)
        {
            playing = animation;
            // Always true here, even for a name with no clip, unlike Unity, which returns false
            // when the animation cannot be played.
            return true;
        }

        public void Stop()
        {
            playing = null;
        }
    }

    /// <summary>
    /// Records its parameters. Clips are not written, so the scene fills an event table instead:
    /// a trigger, state or "parameter=value" key, a delay (unscaled) and the methods sent to the
    /// object, as the clip's animation events would be; the "Entry" key runs on enable.
    /// </summary>
    public class Animator : Behaviour
    {
        internal class Clip
        {
            public string key;
            public float delay;
            public string[] methods;
        }

        internal readonly List<Clip> clips = new List<Clip>();
        internal readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        internal string trigger;
        internal string state;

        public void AddEvent(string key, float delay, params string[] methods)
        {
            clips.Add(new Clip { key = key, delay = delay, methods = methods });
        }

        public void SetTrigger(string name)
        {
            trigger = name;
            Run(name);
        }

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
            Run(name + "=" + value);
        }

        public void Play(string stateName)
        {
            state = stateName;
            Run(stateName);
        }

        private void OnEnable()
        {
            Run("Entry");
        }

        private void Run(string key)
        {
            foreach (Clip clip in clips.Where(c => c.key == key))
            {
                foreach (string method in clip.methods)
                {
                    EngineLoop.animationEvents.Add(new EngineLoop.Timer { target = this, method = method, at = Time.realtimeSinceStartup + clip.delay });
                }
            }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        internal readonly List<AudioClip> played = new List<AudioClip>();
        public AudioClip clip;
        public bool loop;
        internal bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            played.Add(clip);
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
        }
    }

    public class Canvas : Behaviour
    {
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}
