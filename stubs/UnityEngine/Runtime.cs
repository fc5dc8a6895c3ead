// Stand-in for the rest of the Unity engine that the game calls: Debug (logs go to standard
// error), Application, Input (keys pressed for one frame by Input.Press), Camera and
// RectTransformUtility (screen and world are one space here), TextAsset and Resources (files in
// Resources/ beside the binary), and sound (blank clips; an AudioSource keeps the one-shots it was
// asked to play until Stop).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { System.Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { System.Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { System.Console.Error.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        /// <summary>False: the game runs as a player. A test may set it to run the editor's checks.</summary>
        public static bool isEditor;
    }

    public enum KeyCode
    {
        Space,
        LeftShift,
    }

    public static class Input
    {
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        /// <summary>Holds the keys down for the next frame, pressed in that frame.</summary>
        public static void Press(params KeyCode[] keys) { pressed.UnionWith(keys); }
        public static bool GetKey(KeyCode key) { return pressed.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
        internal static void EndFrame() { pressed.Clear(); }
    }

    public class Camera
    {
        public static Camera main = new Camera();
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 d = cam.ScreenToWorldPoint(screenPoint) - rect.position;
            Vector3 s = rect.lossyScale;
            localPoint = new Vector2(d.x / s.x, d.y / s.y);
            return true;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            var dir = Path.Combine(System.AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            var files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
            if (files.Length == 0 || typeof(T) != typeof(TextAsset))
                return null;
            return new TextAsset(File.ReadAllText(files[0])) { name = path } as T;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public readonly List<AudioClip> playing = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip)
        {
            playing.Add(clip);
            Debug.Log("sound: " + clip.name);
        }

        public void Stop() { playing.Clear(); }
    }
}
