// Stand-in for the Unity engine: its value types, maths, input, clock, screen, random numbers and
// PlayerPrefs, as far as the game's scripts call them. The host sets Input.held and Input.axes each frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        /// <summary>
        /// Exact comparison in this stub; Unity's Vector3 == treats nearly equal vectors as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Quaternion
    {
        System.Numerics.Quaternion q;
        Quaternion(System.Numerics.Quaternion q) => this.q = q;
        const float Degree = MathF.PI / 180;
        public static Quaternion identity => new Quaternion(System.Numerics.Quaternion.Identity);

        // Unity's order: about z, then x, then y.
        public static Quaternion Euler(float x, float y, float z) =>
            new Quaternion(System.Numerics.Quaternion.CreateFromYawPitchRoll(y * Degree, x * Degree, z * Degree));

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) =>
            new Quaternion(System.Numerics.Quaternion.Lerp(a.q, b.q, Mathf.Clamp(t, 0, 1)));

        public static Vector3 operator *(Quaternion rotation, Vector3 v)
        {
            var p = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(v.x, v.y, v.z), rotation.q);
            return new Vector3(p.X, p.Y, p.Z);
        }

        public Vector3 eulerAngles
        {
            get
            {
                float x = MathF.Asin(Mathf.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1, 1));
                float y = MathF.Atan2(2 * (q.X * q.Z + q.W * q.Y), 1 - 2 * (q.X * q.X + q.Y * q.Y));
                float z = MathF.Atan2(2 * (q.X * q.Y + q.W * q.Z), 1 - 2 * (q.X * q.X + q.Z * q.Z));
                return new Vector3(Positive(x), Positive(y), Positive(z));
            }
        }

        static float Positive(float radians) => (radians / Degree + 360) % 360;
    }

    public static class Mathf
    {
        /// <summary>
        /// Math.Clamp throws when min exceeds max, unlike Unity's Mathf.Clamp, which does not.
        /// </summary>
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class ColorUtility
    {
        // "#RRGGBBAA"
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = default;
            // Only the nine-character #RRGGBBAA form parses here; Unity also accepts other forms
            // such as #RRGGBB and colour names.
            if (htmlString.Length != 9 || htmlString[0] != '#' || !uint.TryParse(htmlString.Substring(1), NumberStyles.HexNumber, null, out uint v)) return false;
            color = new Color((v >> 24) / 255f, (v >> 16 & 255) / 255f, (v >> 8 & 255) / 255f, (v & 255) / 255f);
            return true;
        }
    }

    public enum KeyCode
    {
        None, Space, Escape, UpArrow, DownArrow, RightArrow, LeftArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Mouse0, Mouse1, Mouse2
    }

    public static class Input
    {
        // Set by the host for each frame: the keys and mouse buttons held, and the axes' values.
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

        internal static void NextFrame()
        {
            down = new HashSet<KeyCode>(held);
            down.ExceptWith(before);
            before = new HashSet<KeyCode>(held);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKey(string name) => GetKey(Enum.Parse<KeyCode>(name, true));
        public static bool GetKeyDown(string name) => down.Contains(Enum.Parse<KeyCode>(name, true));
        /// <summary>
        /// An axis never set reads 0 here, whereas Unity throws for an axis name not set up in its
        /// input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed size here; Unity reports the actual screen or window size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public enum RuntimePlatform { LinuxPlayer, OSXWebPlayer, WindowsWebPlayer }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static void Quit() => Engine.quit = true;
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    // Kept in a file under the user's config folder (XDG_CONFIG_HOME, else ~/.config), as Unity does on Linux.
    public static class PlayerPrefs
    {
        static readonly string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "Program", "prefs.json");
        static readonly Dictionary<string, string> prefs = File.Exists(path)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
            : new Dictionary<string, string>();

        public static int GetInt(string key) => int.TryParse(GetString(key), out int value) ? value : 0;
        public static void SetInt(string key, int value) => SetString(key, value.ToString(CultureInfo.InvariantCulture));
        public static string GetString(string key) => prefs.GetValueOrDefault(key, "");

        public static void SetString(string key, string value)
        {
            prefs[key] = value ?? "";
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Writes the file on every set, whereas Unity writes PlayerPrefs to disk on Save or
            // when the application quits.
            File.WriteAllText(path, JsonSerializer.Serialize(prefs));
        }
    }
}
