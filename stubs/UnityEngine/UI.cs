// Stand-in for Unity's UI and event system: graphics keep their text, sprite and colour, and the
// raycaster hit-tests the graphics' rectangles (size, centred on the object's position).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        /// <summary>Width and height of the rectangle centred on the object's position.</summary>
        public Vector2 size = new Vector2(100, 100);
    }

    public class Text : Graphic { public string text = ""; }

    public class Image : Graphic { public Sprite sprite; }

    public class Slider : Behaviour { public float value; }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>The listeners a scene gives the button.</summary>
        public class ButtonClickedEvent
        {
            private List<Action> listeners = new List<Action>();

            public void AddListener(Action call) { listeners.Add(call); }
            public void Invoke() { foreach (Action call in listeners.ToArray()) call(); }

            /// <summary>A copy whose listeners on a cloned object call the clone instead.</summary>
            internal ButtonClickedEvent Remap(Func<Action, object> target)
            {
                ButtonClickedEvent copy = new ButtonClickedEvent();
                foreach (Action call in listeners)
                    copy.listeners.Add(call.Target == null ? call : (Action)Delegate.CreateDelegate(typeof(Action), target(call), call.Method));
                return copy;
            }
        }
    }

    public class GraphicRaycaster : Behaviour
    {
        /// <summary>The active graphics under this object whose rectangle holds the pointer, top-most first.</summary>
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Graphic[] graphics = GetComponentsInChildren<Graphic>();
            for (int i = graphics.Length - 1; i >= 0; i--)
            {
                Graphic g = graphics[i];
                Vector3 p = g.transform.position;
                if (g.enabled && Math.Abs(eventData.position.x - p.x) <= g.size.x / 2 && Math.Abs(eventData.position.y - p.y) <= g.size.y / 2)
                    resultAppendList.Add(new RaycastResult { gameObject = g.gameObject });
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult { public GameObject gameObject; }
}
