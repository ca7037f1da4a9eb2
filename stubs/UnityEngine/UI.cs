// Plain stand-in for Unity's UI (UnityEngine.UI), with only what the program calls. It renders nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = new(1, 1, 1, 1);
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Component
    {
        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new();
            public void AddListener(Action call) => listeners.Add(call);
            public void RemoveAllListeners() => listeners.Clear();
            public void Invoke() { foreach (Action call in listeners.ToArray()) call(); }
        }

        public ButtonClickedEvent onClick = new();
    }

    public class ScrollRect : Component
    {
        public Vector2 normalizedPosition;
        public float verticalNormalizedPosition
        {
            get => normalizedPosition.y;
            set => normalizedPosition = new(normalizedPosition.x, value);
        }
    }

    public class VerticalLayoutGroup : Component { }

    public static class LayoutRebuilder
    {
        // Each VerticalLayoutGroup at or under rt stacks its active children from the top and takes their height.
        public static void ForceRebuildLayoutImmediate(RectTransform rt)
        {
            foreach (RectTransform child in rt.children.ToArray()) ForceRebuildLayoutImmediate(child);
            if (rt.GetComponent<VerticalLayoutGroup>() == null) return;
            float y = 0;
            foreach (RectTransform child in rt.children.Where(c => c.gameObject.activeSelf))
            {
                child.anchorMin = new(child.anchorMin.x, 1);
                child.anchorMax = new(child.anchorMax.x, 1);
                float height = child.rect.size.y;
                child.anchoredPosition = new(child.anchoredPosition.x, -y - height * (1 - child.pivot.y));
                y += height;
            }
            // Sets the group's own height to its children's total, which a Unity
            // VerticalLayoutGroup does not do alone; padding, spacing and alignment are ignored
            // too.
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, y);
        }
    }
}
