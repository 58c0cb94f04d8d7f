/*
 * Records whether the pointer is held down on this UI element, through EventSystem callbacks, and
 * exposes it as Pressed for per-frame polling such as Credits does.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ArrowButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    public bool Pressed { get; private set; }

    public void OnPointerDown(PointerEventData d)
    {
        Debug.Log("Pointer Down");
        Pressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Pressed = false;
        Debug.Log("The mouse click was released");
    }

}
