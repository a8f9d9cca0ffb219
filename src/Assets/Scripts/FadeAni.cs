/*
 * Fades the alpha of a UI Graphic or SpriteRenderer on the same object toward a target. Fading in
 * activates the object, and it is deactivated once alpha reaches zero. The public fade methods
 * call fadeTo, which sets the target and speed; Update then steps alpha each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeAni : MonoBehaviour
{
    public float duration = 0.5f;
    public bool objVisiable;
    /// <summary>
    /// A negative alpha means no fade is running.
    /// </summary>
    float alpha = -1, target, speed;

    public void fadein() { fadeTo(1, duration); }
    public void fadein(bool fast) { fadeTo(1, fast ? duration / 2 : duration); }
    public void fadeout() { fadeTo(0, duration); }
    public void fadeout(bool fast) { fadeTo(0, fast ? duration / 2 : duration); }
    public void fadein20() { fadeTo(0.2f, duration); }
    public void fadeout20() { fadeTo(0, duration); }

    void fadeTo(float to, float time)
    {
        objVisiable = to > 0;
        // Fading out an object that is already inactive only stops any running fade.
        if (to == 0 && !gameObject.activeSelf)
        {
            alpha = -1;
            return;
        }
        // With no fade running, or on an inactive object, a fade-in starts from 0 and a fade-out
        // starts from the current colour alpha.
        if (alpha < 0 || !gameObject.activeSelf) alpha = to > 0 ? 0 : getAlpha();
        if (to > 0) gameObject.SetActive(true);
        target = to;
        // Speed is set so the fade ends in time: 0 to 1 over 0.5 s gives 2 per second. The 0.01
        // floor stops a zero distance from giving a speed of zero.
        speed = Mathf.Max(Mathf.Abs(to - alpha), 0.01f) / time;
        setAlpha(alpha);
    }

    void Update()
    {
        if (alpha < 0) return;
        alpha = Mathf.MoveTowards(alpha, target, speed * Time.deltaTime);
        setAlpha(alpha);
        if (alpha == 0) gameObject.SetActive(false);
    }

    float getAlpha()
    {
        Graphic g = GetComponent<Graphic>();
        if (g != null) return g.color.a;
        SpriteRenderer s = GetComponent<SpriteRenderer>();
        return s != null ? s.color.a : 1;
    }

    void setAlpha(float a)
    {
        Graphic g = GetComponent<Graphic>();
        if (g != null) { Color c = g.color; c.a = a; g.color = c; }
        SpriteRenderer s = GetComponent<SpriteRenderer>();
        if (s != null) { Color c = s.color; c.a = a; s.color = c; }
    }
}
