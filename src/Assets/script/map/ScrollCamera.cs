/*
 * Pans the object horizontally with mouse drags and snaps it to the nearest transform in
 * centerPosition on release. While scrolling is enabled, Update tracks a press. Once the pointer
 * strays more than dragThreshold pixels from the press point, cameraUseTouchPoint lets moves
 * follow the pointer, and release calls snap. snap and centerTo set targetX and moving, and each
 * later frame steps x toward targetX at speed units per second. On arrival the snap target is
 * passed to onScrollCameraCenterTo. Every position change goes through moveX, which clamps x and
 * reports it to onScrollCameraUpdatePosition only while touching.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrollCamera : MonoBehaviour {
    public delegate void OnScrollCameraCenterTo(Transform transform);
    public delegate void OnScrollCameraUpdatePosition(Vector3 position);

    public List<Transform> centerPosition;
    public float snapSpeed = 15f;
    public float dragThreshold = 0.2f;
    public bool cameraUseTouchPoint;
    public OnScrollCameraCenterTo onScrollCameraCenterTo;
    public OnScrollCameraUpdatePosition onScrollCameraUpdatePosition;

    bool scrollEnable;
    bool touching;
    float downX, lastX, targetX, speed;
    bool moving;
    Transform target;

    public void setScrollCameraEnable(bool enable) {
        scrollEnable = enable;
        if (!enable) {
            touching = false;
        }
    }

    public void centerTo(float x, float speed) {
        targetX = x;
        this.speed = speed;
        moving = true;
    }

    void Update() {
        if (scrollEnable) {
            float x = Input.mousePosition.x;
            if (Input.GetMouseButtonDown(0)) {
                touching = true;
                downX = lastX = x;
                moving = false;
            } else if (touching && Input.GetMouseButton(0)) {
                if (Mathf.Abs(x - downX) > dragThreshold) {
                    cameraUseTouchPoint = true;
                }
                if (cameraUseTouchPoint) {
                    // Moves against the pointer, one world unit per screen pixel: a pointer moving
                    // 10 pixels right lowers x by 10.
                    moveX(transform.position.x - (x - lastX));
                }
                lastX = x;
            } else if (touching) {
                touching = false;
                if (cameraUseTouchPoint) {
                    snap();
                }
            }
        }
        if (moving) {
            moveX(Mathf.MoveTowards(transform.position.x, targetX, speed * Time.deltaTime));
            if (transform.position.x == targetX) {
                moving = false;
                cameraUseTouchPoint = false;
                if (target != null && onScrollCameraCenterTo != null) {
                    onScrollCameraCenterTo(target);
                }
                target = null;
            }
        }
    }

    void snap() {
        target = centerPosition[0];
        foreach (Transform t in centerPosition) {
            if (Mathf.Abs(t.position.x - transform.position.x) < Mathf.Abs(target.position.x - transform.position.x)) {
                target = t;
            }
        }
        centerTo(target.position.x, snapSpeed);
    }

    void moveX(float x) {
        // min and max come from the first and last entries, so the list is expected in ascending
        // x; an empty list makes this and snap throw.
        float min = centerPosition[0].position.x, max = centerPosition[centerPosition.Count - 1].position.x;
        Vector3 p = transform.position;
        p.x = Mathf.Clamp(x, min, max);
        transform.position = p;
        if (touching && onScrollCameraUpdatePosition != null) {
            onScrollCameraUpdatePosition(p);
        }
    }
}
