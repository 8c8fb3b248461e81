// Stand-in for the Unity engine's value types and small services (Vector2/3/4, Color, Rect, Mathf,
// Random, Time, Screen, Input, KeyCode, Event, Debug, AnimationCurve): Unity is not on these machines.
// Time advances by a fixed 0.02 s a frame; Input and Event.current are set by player/.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { return new Vector2(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t)); }
        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }
    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }
    public struct Vector4 {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static implicit operator Color(Vector4 v) { return new Color(v.x, v.y, v.z, v.w); }
    }
    public struct Color {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color Lerp(Color x, Color y, float t) {
            t = Mathf.Clamp(t, 0, 1);
            return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        }
        public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.##},{1:0.##},{2:0.##},{3:0.##})", r, g, b, a); }
    }
    public struct Rect {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }
    public static class Mathf {
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
    }
    public static class Random {
        static readonly System.Random random = new System.Random();
        /// <summary>
        /// NextDouble stays below 1, so max itself never comes out, while Unity's float Range can
        /// return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }
    public static class Time {
        public static float deltaTime { get { return 0.02f; } }
    }
    public static class Screen {
        /// <summary>
        /// The size is fixed, unlike Unity, whose Screen reports the real window or display.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }
    public enum KeyCode { A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }
    /// <summary>Keys are held and pressed by player/ for one frame.</summary>
    public static class Input {
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) { return held.Contains(key) || pressed.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
        internal static void EndFrame() { held.Clear(); pressed.Clear(); }
    }
    public class Event {
        public static Event current = new Event();
        public Vector2 mousePosition;
    }
    public static class Debug {
        public static void Log(object message) { Console.WriteLine(message); }
    }
    public struct Keyframe {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }
    /// <summary>Evaluates linearly between keys, holding the end values outside them.</summary>
    public class AnimationCurve {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }
        public float Evaluate(float time) {
            if (keys.Length == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++) {
                if (time <= keys[i].time) {
                    var a = keys[i - 1];
                    var b = keys[i];
                    // Unity interpolates with each key's tangents, so its values between keys can
                    // differ from this straight line.
                    return Mathf.Lerp(a.value, b.value, (time - a.time) / (b.time - a.time));
                }
            }
            return keys[keys.Length - 1].value;
        }
    }
}
