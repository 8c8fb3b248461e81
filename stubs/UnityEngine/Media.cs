// Stand-in for the Unity engine's audio and image types (AudioClip, AudioSource, Texture2D,
// ImageConversion, Sprite, WWW): Unity is not on these machines. Clip lengths come from the decoded
// .ogg (NVorbis); there is no sound device, so nothing is heard. PNG goes through System.Drawing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine {
    public enum AudioType { UNKNOWN, OGGVORBIS }

    public sealed class AudioClip : Object {
        public float length { get; private set; }
        /// <summary>Decodes the whole .ogg; one that does not decode throws.</summary>
        internal static AudioClip Load(string path) {
            using (var reader = new NVorbis.VorbisReader(path)) {
                var samples = new float[4096];
                long frames = 0;
                int read;
                while ((read = reader.ReadSamples(samples, 0, samples.Length)) > 0) frames += read / reader.Channels;
                if (frames == 0) throw new InvalidDataException("No audio in " + path);
                return new AudioClip { name = Path.GetFileNameWithoutExtension(path), length = (float)frames / reader.SampleRate };
            }
        }
    }

    /// <summary>Play plays from time; while playing, time advances each frame, and at the clip's end it stops and rewinds.</summary>
    public sealed class AudioSource : Behaviour {
        static readonly List<AudioSource> sources = new List<AudioSource>();
        AudioClip playing;
        public float time;
        public float pitch = 1;
        public bool isPlaying { get; private set; }
        public AudioSource() { sources.Add(this); }
        public AudioClip clip { get { return playing; } set { playing = value; Stop(); } }
        public void Play() { if (playing != null) isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; time = 0; }
        internal static void Tick(float deltaTime) {
            sources.RemoveAll(s => s.destroyed);
            foreach (var s in sources) {
                if (!s.isPlaying) continue;
                // Time grows by deltaTime whatever pitch is set to. In Unity a higher pitch plays
                // the clip faster and so reaches its end sooner.
                s.time += deltaTime;
                if (s.time >= s.playing.length) s.Stop();
            }
        }
    }

    public class Texture : Object {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }
    public enum TextureFormat { RGB24, RGBA32 }

    /// <summary>Pixels are kept bottom row first, as in Unity.</summary>
    public sealed class Texture2D : Texture {
        Color[] pixels;
        public Texture2D(int width, int height) { Resize(width, height); }
        /// <summary>
        /// The format and mipChain arguments are ignored, and every texture holds float colours,
        /// where Unity would store the chosen format.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        internal void Resize(int w, int h) { width = w; height = h; pixels = new Color[w * h]; }
        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
        public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
        /// <summary>
        /// Apply does nothing because the pixel array is read directly. Unity's Apply uploads
        /// changed pixels to the graphics card.
        /// </summary>
        public void Apply() { }
        public byte[] EncodeToPNG() {
            using (var bitmap = new System.Drawing.Bitmap(width, height)) {
                for (int y = 0; y < height; y++) {
                    for (int x = 0; x < width; x++) {
                        var c = GetPixel(x, y);
                        bitmap.SetPixel(x, height - 1 - y, System.Drawing.Color.FromArgb(Byte(c.a), Byte(c.r), Byte(c.g), Byte(c.b)));
                    }
                }
                using (var stream = new MemoryStream()) {
                    bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    return stream.ToArray();
                }
            }
        }
        static int Byte(float v) { return (int)Math.Round(Mathf.Clamp(v, 0, 1) * 255); }
    }

    public static class ImageConversion {
        /// <summary>Resizes the texture to the image and fills it; false when the data is no image.</summary>
        public static bool LoadImage(Texture2D texture, byte[] data) {
            try {
                using (var stream = new MemoryStream(data))
                using (var bitmap = new System.Drawing.Bitmap(stream)) {
                    texture.Resize(bitmap.Width, bitmap.Height);
                    for (int y = 0; y < bitmap.Height; y++) {
                        for (int x = 0; x < bitmap.Width; x++) {
                            var c = bitmap.GetPixel(x, bitmap.Height - 1 - y);
                            texture.SetPixel(x, y, new Color(c.R / 255f, c.G / 255f, c.B / 255f, c.A / 255f));
                        }
                    }
                    return true;
                }
            } catch (ArgumentException) {
                return false;
            }
        }
    }

    public sealed class Sprite : Object {
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) {
            // The pivot is ignored and the texture is not kept, unlike Unity's Sprite, which holds
            // both.
            return new Sprite { rect = rect, name = texture.name };
        }
    }

    /// <summary>Reads a local file URI at once.</summary>
    public sealed class WWW : CustomYieldInstruction, IDisposable {
        readonly byte[] bytes;
        public WWW(string url) { bytes = File.ReadAllBytes(new Uri(url).LocalPath); }
        public override bool keepWaiting { get { return false; } }
        public void Dispose() { }
        public string text { get { return new StreamReader(new MemoryStream(bytes), Encoding.UTF8).ReadToEnd(); } }
        public Texture2D texture {
            get {
                var t = new Texture2D(2, 2);
                ImageConversion.LoadImage(t, bytes);
                return t;
            }
        }
    }
}
