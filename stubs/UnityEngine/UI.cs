// Plain stand-in for Unity, written from what the game's scripts call: UI text and image, events.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color;
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private Action calls;

        public void AddListener(Action call) { calls += call; }
        public void Invoke() { if (calls != null) calls(); }
    }
}
