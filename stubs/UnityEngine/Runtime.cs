// Stand-in for Unity's runtime services that src/ calls: Time, coroutines' yields, Debug,
// Application, Resources and TextAsset, Camera, Sprite and SpriteRenderer, and the touch screen
// (one finger, set by the typed commands in Host.cs; the mouse members follow the same finger).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Fixed whatever the real frame time is, unlike Unity's measured deltaTime.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal double ResumeAt;
        internal bool Done;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit()
        {
            // Prints a line and sets Host.Quit, so Run stops reading commands until the next
            // LoadScene clears the flag; Unity's Quit ends the player.
            Console.WriteLine("quit");
            Host.Quit = true;
        }
    }

    public sealed class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> Prefabs = new Dictionary<string, Object>();

        // a prefab asset the host made, else the text file Resources/<path>.txt beside the program
        public static Object Load(string path)
        {
            if (Prefabs.TryGetValue(path, out var prefab))
            {
                return prefab;
            }

            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { bytes = File.ReadAllBytes(file) } : null;
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public sealed class Camera : Component
    {
        internal const float Width = 800;
        internal const float Height = 600;

        /// <summary>
        /// The first live camera, with no check of the MainCamera tag that Unity's Camera.main
        /// requires.
        /// </summary>
        public static Camera main => Host.components.OfType<Camera>().FirstOrDefault(Host.Live);
        public float orthographicSize { get; set; } = 5;
        public float aspect => Width / Height;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var centre = transform.position;
            return new Vector3(
                centre.x + (position.x / Width - 0.5f) * 2 * orthographicSize * aspect,
                centre.y + (position.y / Height - 0.5f) * 2 * orthographicSize,
                centre.z + position.z);
        }

        internal Vector2 WorldToScreenPoint(Vector3 position) => new Vector2(
            ((position.x - transform.position.x) / (2 * orthographicSize * aspect) + 0.5f) * Width,
            ((position.y - transform.position.y) / (2 * orthographicSize) + 0.5f) * Height);
    }

    // a blank 1 x 1 unit sprite stands in for the art
    public sealed class Sprite : Object
    {
        public Bounds bounds => new Bounds(new Vector3(1, 1, 0));
    }

    public abstract class Renderer : Component
    {
        internal abstract Vector3 Size { get; }

        public Bounds bounds
        {
            get
            {
                var scale = transform.localScale;
                return new Bounds(new Vector3(Size.x * Math.Abs(scale.x), Size.y * Math.Abs(scale.y), Size.z * Math.Abs(scale.z)));
            }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; } = new Sprite();
        internal override Vector3 Size => sprite.bounds.size;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public static class Input
    {
        internal static Touch Finger = new Touch { phase = TouchPhase.Canceled };

        public static int touchCount => Finger.phase == TouchPhase.Canceled ? 0 : 1;
        public static Vector3 mousePosition => Finger.position;

        // with no finger down: the last position, phase Canceled
        public static Touch GetTouch(int index) => Finger;
        /// <summary>
        /// The button number is ignored, so every button reports the one finger, unlike Unity,
        /// where 0, 1 and 2 are separate mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => touchCount == 1 && Finger.phase != TouchPhase.Ended;
        public static bool GetMouseButtonDown(int button) => Finger.phase == TouchPhase.Began;
        public static bool GetMouseButtonUp(int button) => Finger.phase == TouchPhase.Ended;

        // a touch screen has no scroll wheel or other axes
        public static float GetAxis(string axisName) => 0;
    }
}
