// Stand-in for Unity's UI and scene loading that src/ calls: RectTransform (here a rect in screen
// pixels: centre and size), RectTransformUtility, Button, Text and SceneManager.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class RectTransform : Component
    {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) =>
            Math.Abs(screenPoint.x - rect.anchoredPosition.x) <= rect.sizeDelta.x / 2 &&
            Math.Abs(screenPoint.y - rect.anchoredPosition.y) <= rect.sizeDelta.y / 2;
    }
}

namespace UnityEngine.UI
{
    // clicked when the finger is lifted over the button's RectTransform while it is active
    public sealed class Button : Component
    {
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public sealed class ButtonClickedEvent
        {
            private readonly List<Action> _listeners = new List<Action>();

            public void AddListener(Action call) => _listeners.Add(call);

            internal void Invoke()
            {
                foreach (var listener in _listeners.ToList())
                {
                    listener();
                }
            }
        }
    }

    // prints "Text <name>: <value>" when its text changes
    public sealed class Text : Component
    {
        private string _text = "";

        public string text
        {
            get => _text;
            set
            {
                if (value != _text)
                {
                    _text = value;
                    Console.WriteLine("Text " + name + ": " + value);
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // loaded at the end of the frame
        public static void LoadScene(string sceneName) => Host.SceneToLoad = sceneName;
    }
}
