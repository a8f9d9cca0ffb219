/*
 * Turns mouse button 0 into touch callbacks in world coordinates. touchInput is polled once per
 * frame; it fires down on press, move while held, and up on release, plus click when the release
 * lands within 0.2 units of the press.
 */
using UnityEngine;

public class InputHelper
{
    public delegate void OnTouchEvent(Vector3 position);
    public OnTouchEvent onTouchDown;
    public OnTouchEvent onTouchMove;
    public OnTouchEvent onTouchUp;
    public OnTouchEvent onClick;
    public float pressure;
    const float clickDistance = 0.2f;
    Vector3 downPosition;
    /// <summary>
    /// Stops move and up from firing for a press whose down was never seen.
    /// </summary>
    bool touching;

    public void touchInput()
    {
        Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        pressure = 0;
        if (Input.GetMouseButtonDown(0))
        {
            touching = true;
            downPosition = position;
            if (onTouchDown != null) onTouchDown(position);
        }
        else if (Input.GetMouseButton(0))
        {
            if (touching && onTouchMove != null) onTouchMove(position);
        }
        else if (Input.GetMouseButtonUp(0) && touching)
        {
            touching = false;
            if (onTouchUp != null) onTouchUp(position);
            // The distance compares only x and y, because the points convert to Vector2.
            if (onClick != null && Vector2.Distance(position, downPosition) < clickDistance) onClick(position);
        }
    }
}
