// The player side of the Unity stand-in, for the host program (example/): the scene's objects, the
// frame loop, the scenes that the host registers, prefab assets, and the typed touch commands.
// One frame: touch input, UI button clicks, pending Starts, physics, Update, coroutines,
// LateUpdate, destroys, then a scene load that was asked for. Time.deltaTime is a fixed 0.02 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> Messages = new Dictionary<(Type, string), MethodInfo>();
        private static HashSet<(Collider2D, Collider2D)> _contacts = new HashSet<(Collider2D, Collider2D)>();
        private static int _frame;
        internal static string SceneToLoad;

        // Application.Quit ends the run
        public static bool Quit { get; internal set; }

        /// <summary>
        /// Game time counts frames at 0.02 s each, so it moves only while a command runs frames,
        /// unlike Unity, where time follows the real clock.
        /// </summary>
        private static double Now => _frame * (double)Time.deltaTime;

        public static void AddScene(string name, Action build) => Scenes[name] = build;

        // takes the object out of the scene: never updated, kept across scene loads, found by
        // Resources.Load(path) when it has a path
        public static void MakePrefab(GameObject prefab, string path = null)
        {
            prefab.prefab = true;
            objects.Remove(prefab);
            components.RemoveAll(component => component.go == prefab);
            if (path != null)
            {
                Resources.Prefabs[path] = prefab;
            }
        }

        // clears the scene objects and builds the scene now; a new run starts there
        public static void LoadScene(string name)
        {
            // The new scene is built at once, unlike Unity, whose SceneManager.LoadScene finishes
            // on a later frame. Prefabs survive because they are not in the objects list.
            objects.ForEach(gameObject => gameObject.destroyed = true);
            objects.Clear();
            components.Clear();
            Coroutines.Clear();
            _contacts.Clear();
            Quit = false;
            Console.WriteLine("Scene " + name);
            Scenes[name]();
        }

        public static void Run(TextReader commands)
        {
            string line;
            while (!Quit && (line = commands.ReadLine()) != null)
            {
                Command(line);
            }
        }

        // tap X Y, drag X1 Y1 X2 Y2, wait SECONDS, look; screen pixels, origin bottom left
        public static void Command(string line)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var n = words.Skip(1).Select(word => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : float.NaN).ToArray();
            var numbers = !n.Any(float.IsNaN);
            switch (words.FirstOrDefault())
            {
                case "tap" when numbers && n.Length == 2:
                    Touch(TouchPhase.Began, n[0], n[1]);
                    Touch(TouchPhase.Ended, n[0], n[1]);
                    break;
                case "drag" when numbers && n.Length == 4:
                    Touch(TouchPhase.Began, n[0], n[1]);
                    for (var i = 1; i <= 10; i++)
                    {
                        Touch(TouchPhase.Moved, n[0] + (n[2] - n[0]) * i / 10, n[1] + (n[3] - n[1]) * i / 10);
                    }

                    Touch(TouchPhase.Ended, n[2], n[3]);
                    break;
                case "wait" when numbers && n.Length == 1:
                    for (var i = 0; i < Math.Round(n[0] / Time.deltaTime); i++)
                    {
                        Touch(TouchPhase.Canceled, Input.Finger.position.x, Input.Finger.position.y);
                    }

                    break;
                case "look" when n.Length == 0:
                    Look();
                    break;
                default:
                    Console.WriteLine("unknown command");
                    break;
            }
        }

        private static void Touch(TouchPhase phase, float x, float y)
        {
            if (Quit)
            {
                return;
            }

            var position = new Vector2(x, y);
            Input.Finger = new Touch { phase = phase, position = position, deltaPosition = position - Input.Finger.position };
            Frame();
        }

        private static void Look()
        {
            var camera = Camera.main;
            foreach (var gameObject in objects.Where(gameObject => gameObject.Active && gameObject.GetComponent<SpriteRenderer>() != null))
            {
                var world = gameObject.transform.position;
                var screen = camera.WorldToScreenPoint(world);
                Console.WriteLine(FormattableString.Invariant($"{gameObject.name} at ({world.x:0.00}, {world.y:0.00}) screen ({screen.x:0}, {screen.y:0})"));
            }
        }

        private static void Frame()
        {
            // A click needs only the finger lifted over a live button, and the first one in
            // component order wins. Unity also requires the press to have begun on that same
            // button, and it picks the topmost button.
            if (Input.Finger.phase == TouchPhase.Ended)
            {
                var button = components.OfType<Button>().FirstOrDefault(b => Live(b) &&
                    RectTransformUtility.RectangleContainsScreenPoint(b.GetComponent<RectTransform>(), Input.Finger.position, null));
                Catch(() => button?.onClick.Invoke());
            }

            for (var i = 0; i < components.Count; i++)
            {
                if (components[i].awoken && !components[i].started && Live(components[i]))
                {
                    components[i].started = true;
                    Send(components[i], "Start");
                }
            }

            foreach (var body in components.OfType<Rigidbody2D>().Where(Live))
            {
                // Velocity moves the body with no gravity, drag or collision response, unlike a
                // dynamic Rigidbody2D in Unity, which falls under gravity by default.
                body.transform.position += (Vector3)body.velocity * Time.deltaTime;
            }

            Triggers();
            SendAll("Update");
            foreach (var coroutine in Coroutines.ToList())
            {
                // A coroutine whose owner is inactive only waits here and resumes once the owner
                // is active again. Unity instead stops coroutines when their GameObject is
                // deactivated.
                if (Live(coroutine.Owner) && (coroutine.Routine.Current is Coroutine inner ? inner.Done : Now >= coroutine.ResumeAt - 1e-6))
                {
                    Step(coroutine);
                }
            }

            SendAll("LateUpdate");
            foreach (var gameObject in objects.Where(gameObject => gameObject.doomed).ToList())
            {
                gameObject.destroyed = true;
                objects.Remove(gameObject);
            }

            components.RemoveAll(component => component.go.destroyed);
            Coroutines.RemoveAll(coroutine => coroutine.Done || !coroutine.Owner);
            _frame++;
            if (SceneToLoad != null)
            {
                var scene = SceneToLoad;
                SceneToLoad = null;
                LoadScene(scene);
            }
        }

        // OnTriggerEnter2D / OnTriggerExit2D between any two overlapping colliders
        private static void Triggers()
        {
            var colliders = Colliders().ToList();
            var contacts = new HashSet<(Collider2D, Collider2D)>();
            for (var i = 0; i < colliders.Count; i++)
            {
                for (var j = i + 1; j < colliders.Count; j++)
                {
                    if (colliders[i].Overlaps(colliders[j]))
                    {
                        contacts.Add((colliders[i], colliders[j]));
                    }
                }
            }

            foreach (var (a, b) in contacts.Where(pair => !_contacts.Contains(pair)).ToList())
            {
                // Unity sends these only when one collider is a trigger and one of the two objects
                // has a Rigidbody2D; here every new overlap between two live colliders sends them.
                Trigger(a, b, "OnTriggerEnter2D");
            }

            foreach (var (a, b) in _contacts.Where(pair => !contacts.Contains(pair)).ToList())
            {
                Trigger(a, b, "OnTriggerExit2D");
            }

            _contacts = contacts;
        }

        private static void Trigger(Collider2D a, Collider2D b, string message)
        {
            foreach (var component in a.go.components.Where(Live).ToList())
            {
                Send(component, message, b);
            }

            foreach (var component in b.go.components.Where(Live).ToList())
            {
                Send(component, message, a);
            }
        }

        internal static IEnumerable<Collider2D> Colliders() => components.OfType<Collider2D>().Where(Live);

        // in the scene, active, and not destroyed or marked for it
        internal static bool Live(Component component) => component.Alive && !component.go.doomed && component.go.Active;

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { Owner = owner, Routine = routine };
            Step(coroutine);
            Coroutines.Add(coroutine);
            return coroutine;
        }

        private static void Step(Coroutine coroutine)
        {
            Catch(() => coroutine.Done = !coroutine.Routine.MoveNext(), () => coroutine.Done = true);
            coroutine.ResumeAt = Now + (coroutine.Routine.Current is WaitForSeconds wait ? wait.Seconds : Time.deltaTime);
        }

        private static void SendAll(string message)
        {
            var count = components.Count;
            for (var i = 0; i < count; i++)
            {
                if (components[i].started && Live(components[i]))
                {
                    Send(components[i], message);
                }
            }
        }

        // messages are found by name, private ones and those of base classes too
        internal static void Send(Component component, string message, params object[] args)
        {
            var type = component.GetType();
            if (!Messages.TryGetValue((type, message), out var method))
            {
                for (var t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                }

                Messages[(type, message)] = method;
            }

            if (method != null)
            {
                Catch(() => method.Invoke(component, args));
            }
        }

        // an exception in a script is printed and the frame goes on
        private static void Catch(Action action, Action failed = null)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                var inner = exception is TargetInvocationException ? exception.InnerException : exception;
                Console.WriteLine(inner.GetType().FullName + ": " + inner.Message);
                failed?.Invoke();
            }
        }
    }
}
