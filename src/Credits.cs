/*
 * Scrolls the credits panel while an ArrowButton is held, moving it by speed times deltaTime each
 * frame. With speed 100 and deltaTime 0.02, that is 2 units per frame.
 */
using UnityEngine;

public class Credits : MonoBehaviour {

    public ArrowButton up;
    public ArrowButton down;
    public float baseY;
    public float endY;
    public float speed;

    public RectTransform credits;

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
        if (up.Pressed)
        {
            // The bound is checked before moving, so the panel can pass baseY or endY by up to one
            // frame's step.
            if (credits.anchoredPosition.y >= baseY)
            {
                credits.Translate(0, -speed * Time.deltaTime, 0);
            }
        }
        if (down.Pressed)
        {
            if (credits.anchoredPosition.y <= endY)
            {
                credits.Translate(0, speed * Time.deltaTime, 0);
            }
        }
    }

    public void ResetPosition()
    {
        // Also sets x back to 0, not only y.
        credits.anchoredPosition = new Vector2(0, baseY);
    }
}
