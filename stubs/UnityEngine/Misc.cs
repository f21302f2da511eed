// Stand-in for the Unity engine (UnityEngine): logging, input that the host sets, the fixed device
// figures of this stand-in, and the drawing calls, which are the renderer's work.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Writes to the console's error stream, so a host's own output stays apart.</summary>
    public static class Debug
    {
        private static readonly bool quiet = Environment.GetEnvironmentVariable("GAME_QUIET_LOG") == "1";

        public static void Log(object message) { Write("", message); }
        /// <summary>
        /// The context object is ignored. Unity uses it to link the message to an object in the
        /// editor.
        /// </summary>
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogError(object message, Object context) { Write("Error: ", message); }

        private static void Write(string prefix, object message)
        {
            if (!quiet) Console.Error.WriteLine(prefix + message);
        }
    }

    public enum KeyCode
    {
        None,
        Backspace,
        Escape,
        M,
        O,
        P,
        S
    }

    /// <summary>Keys are held down or pressed by the host.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly Dictionary<KeyCode, int> pressedAt = new Dictionary<KeyCode, int>();

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return pressedAt.TryGetValue(key, out int f) && f == Time.frameCount; }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down) held.Add(key); else held.Remove(key);
        }

        /// <summary>Pressed during the next frame.</summary>
        public static void PressKey(KeyCode key) { pressedAt[key] = Time.frameCount + 1; }

        internal static void Clear() { held.Clear(); pressedAt.Clear(); }
    }

    /// <summary>The fixed figures of the device this stand-in plays.</summary>
    public static class SystemInfo
    {
        public static string graphicsDeviceName { get { return "Stand-in GPU 100"; } }
        public static string graphicsDeviceVendor { get { return "Stand-in Vendor"; } }
        public static string graphicsDeviceVersion { get { return "OpenGL ES 2.0"; } }
        public static int graphicsMemorySize { get { return 256; } }
        public static int graphicsPixelFillrate { get { return -1; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static int systemMemorySize { get { return 1024; } }
        public static bool supportsImageEffects { get { return true; } }
        public static bool supportsVertexPrograms { get { return true; } }
        public static bool supportsRenderTextures { get { return true; } }
        public static string deviceUniqueIdentifier { get { return "stand-in-device-0001"; } }
    }

    /// <summary>
    /// These are fixed, writable figures, whereas Unity's Screen.width and Screen.height report the
    /// actual screen and cannot be set.
    /// </summary>
    public static class Screen
    {
        public static int width = 960;
        public static int height = 640;
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>
        /// Draws nothing in this stub, unlike Unity's GUI.Box. Gizmos.DrawSphere and Graphics.Blit
        /// below are empty as well.
        /// </summary>
        public static void Box(Rect position, string text) { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
    }

    public static class RenderSettings
    {
        public static bool fog;
    }
}
