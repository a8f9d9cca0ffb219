/*
 * Passes animation begin and end events on to callbacks that other scripts assign; each pass-on
 * does nothing while its callback is null.
 */
using UnityEngine;

public class AniEvent : MonoBehaviour {
    public AniEventCallback onAniBegin;
    public AniEventCallback onAniEnd;
    public delegate void AniEventCallback();

    public void aniEnd()
    {
        if (onAniEnd != null)
        {
            onAniEnd.Invoke();
        }
    }

    public void aniBegin()
    {
        if (onAniBegin != null)
        {
            onAniBegin.Invoke();
        }
    }
}
