// Stand-in for the Unity engine (not Unity): logging, time, randomness, input, the application,
// resources, assets, the camera, canvas groups, the animator and the math types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Engine.Output.WriteLine(message); }

        public static void LogError(object message)
        {
            Engine.Errors.Add(message + "");
            Engine.Output.WriteLine("Error: " + message);
        }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed, writable 0.02 seconds; in Unity, deltaTime is read-only and measures the last
        /// frame.
        /// </summary>
        public static float deltaTime = 0.02f;
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        /// <summary>
        /// NextDouble never returns 1, while Unity's Random.value can return 1.0 as well as 0.0.
        /// </summary>
        public static float value { get { return (float)generator.NextDouble(); } }

        public static void InitState(int seed) { generator = new System.Random(seed); }
    }

    public enum KeyCode { A, D, Q, Space, Tab, Return, LeftArrow, RightArrow }

    public static class Input
    {
        /// <summary>True in the frame after the key was pressed.</summary>
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
    }

    public static class Application
    {
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }

        public static bool isLoadingLevel { get { return Engine.pendingScene >= 0; } }

        /// <summary>The scene is loaded at the end of the frame.</summary>
        public static void LoadLevel(int index) { Engine.pendingScene = index; }

        // No system to hand the address to: it is printed.
        public static void OpenURL(string url) { Debug.Log("Open URL: " + url); }

        public static void Quit()
        {
            Debug.Log("Quit");
            Engine.Running = false;
        }

        // No renderer: a blank placeholder picture is written.
        public static void CaptureScreenshot(string path)
        {
            File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII="));
            Debug.Log("Screenshot: " + path);
        }
    }

    /// <summary>Reads Assets/Resources: a .png as a Sprite, another file as a TextAsset.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Where(f => Fits<T>(f)).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault() : null;
            return file == null ? null : Read<T>(file);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(Application.dataPath, "Resources", path);
            if (!Directory.Exists(folder))
                return new T[0];
            return Directory.GetFiles(folder).Where(f => Fits<T>(f)).OrderBy(f => f, StringComparer.Ordinal).Select(f => Read<T>(f)).ToArray();
        }

        static bool Fits<T>(string file)
        {
            return (Path.GetExtension(file) == ".png") == (typeof(T) == typeof(Sprite));
        }

        static T Read<T>(string file) where T : Object
        {
            Object asset = typeof(T) == typeof(Sprite) ? new Sprite() : (Object)new TextAsset(File.ReadAllText(file));
            asset.name = Path.GetFileNameWithoutExtension(file);
            return (T)asset;
        }
    }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Fixed at 16:9 here; Unity derives a camera's aspect from the screen or target it renders
        /// to.
        /// </summary>
        public float aspect = 16f / 9f;
        public float orthographicSize = 5f;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    /// <summary>
    /// Plays the clip that the scene gave a trigger: after the clip's length, each of its event
    /// names is sent as a message to the object's components.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, (float length, string[] events)> clips = new Dictionary<string, (float, string[])>();

        public void AddClip(string trigger, float length, params string[] events) { clips[trigger] = (length, events); }

        public void SetTrigger(string name)
        {
            if (clips.TryGetValue(name, out var clip))
                Engine.StartCoroutine(this, Play(clip.length, clip.events));
        }

        IEnumerator Play(float length, string[] events)
        {
            // All of the clip's events fire together once its whole length has passed; in Unity
            // each animation event fires at its own time within the clip.
            yield return new WaitForSeconds(length);
            foreach (string e in events)
                Engine.SendMessage(gameObject, e);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color red { get { return new Color(1, 0, 0); } }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public static Vector3 operator *(Vector3 v, float f) { return new Vector3(v.x * f, v.y * f, v.z * f); }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            // The result is not normalized, unlike Unity's Quaternion.Lerp, which normalizes it
            // after interpolating.
            return new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
        }
    }
}
