// Stand-in for the Unity engine (not Unity): the UI components and the pointer event interfaces.
// Nothing is drawn; Engine.Screen prints what is visible.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// Here value is a plain field, so nothing clamps it, while Unity's Slider keeps value
        /// between minValue and maxValue.
        /// </summary>
        public float value;
    }

    public class Button : Behaviour, EventSystems.IPointerClickHandler
    {
        public class ButtonClickedEvent
        {
            readonly List<Action> calls = new List<Action>();

            public void AddListener(Action call) { calls.Add(call); }

            public void Invoke()
            {
                foreach (Action call in calls.ToArray())
                    call();
            }
        }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>Interactable, and no CanvasGroup above it forbids interaction.</summary>
        public bool IsInteractable()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                var group = t.gameObject.GetComponent<CanvasGroup>();
                if (group != null && !group.interactable)
                    return false;
            }
            return interactable;
        }

        /// <summary>
        /// This stub ignores the event data and whether the button is active. Unity's Button reacts
        /// only to the left button, and only on an active, interactable button.
        /// </summary>
        public void OnPointerClick(EventSystems.PointerEventData eventData)
        {
            if (IsInteractable())
                onClick.Invoke();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }

    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }

    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}
