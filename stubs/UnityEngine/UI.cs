// Stand-in for the Unity engine: UI components, UnityEvent and pointer events; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>
    /// Persistent calls (set as the inspector sets them) are serialized, so a clone's calls go to the clone's
    /// scripts; listeners added at run time are not.
    /// </summary>
    [Serializable]
    public class UnityEvent
    {
        internal List<Object> targets = new List<Object>();
        internal List<string> methods = new List<string>();
        [NonSerialized] List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            for (int i = 0; i < targets.Count; i++)
                if (targets[i] != null)
                    PlayerLoop.Call(targets[i], methods[i], null, out _);
            foreach (UnityAction call in listeners.ToList())
                try
                {
                    call();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
        }
    }
}

namespace UnityEditor.Events
{
    using UnityEngine.Events;

    public static class UnityEventTools
    {
        /// <summary>What the inspector does when a script's method is picked for an event.</summary>
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
        {
            unityEvent.targets.Add((UnityEngine.Object)call.Target);
            unityEvent.methods.Add(call.Method.Name);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 delta;
    }
}
