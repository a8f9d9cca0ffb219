/*
 * Drives a flower's inner sprite through three Animator objects: 3c to appear, 3d and 3e together
 * to disappear, and 3e alone for an effect, each with a reversed "_back" clip. Each play method
 * activates the clip objects, starts a named state and points an AniEvent hook at a counter
 * callback. When the expected number of hooks has fired, the clip objects are hidden, the static
 * "Img" child is toggled and onAniFinishDelegate is called. The counters let two clips report one
 * completion.
 */
using UnityEngine;
using System.Collections;

public class AniInner : MonoBehaviour {
    public FlowerAni.FlowerType flowerType;
    public GameObject aniInner3d;
    public GameObject aniInner3c;
    public GameObject aniInner3e;
    public Delegates.CommonCallBack onAniFinishDelegate;
    /// <summary>
    /// Sort order for the inner sprites; the 3e particles are drawn one above it, at 23.
    /// </summary>
    public const int aniInner3Order = 22;

    public int onDisappearAniFinishCounter = 0;
    public int onDisappearbackAniFinishCounter = 0;
    public int onAppearAniFinishCounter = 0;

    void Start()
    {
    }

    void Update() {
    }

    /// <summary>
    /// Waits for the end of the current frame, then applies the sprite and plays the reversed
    /// appear clip, so neither runs in the frame the coroutine starts.
    /// </summary>
    public IEnumerator startDelay()
    {
        yield return new WaitForEndOfFrame();
        initAniSprite();
        appearBack();
    }

    public void initAniSprite()
    {
        // Picks the third sprite of the matching colour; a type outside these five cases leaves
        // every sprite unchanged.
        switch (flowerType)
        {
            case FlowerAni.FlowerType.Black:
                setAniSprite(FlowerAniResRef.instance.Black3);
                break;
            case FlowerAni.FlowerType.Blue:
                setAniSprite(FlowerAniResRef.instance.Blue3);
                break;
            case FlowerAni.FlowerType.Green:
                setAniSprite(FlowerAniResRef.instance.Green3);
                break;
            case FlowerAni.FlowerType.Red:
                setAniSprite(FlowerAniResRef.instance.Red3);
                break;
            case FlowerAni.FlowerType.Yellow:
                setAniSprite(FlowerAniResRef.instance.Yellow3);
                break;
        }
    }

    /// <summary>
    /// Gives the 3d clip and the static Img child the same sprite so both show one image. Each 3e
    /// child's first grandchild is flattened to z 0, drawn one order higher and given the shared
    /// effect material.
    /// </summary>
    private void setAniSprite(Sprite sprite)
    {
        SpriteRenderer renderer = aniInner3d.GetComponentInChildren<SpriteRenderer>();
        renderer.sprite = sprite;
        renderer.sortingOrder = aniInner3Order;
        for (int i = 0; i < aniInner3e.transform.GetChildCount(); i++)
        {
            Transform childTransform = aniInner3e.transform.GetChild(i).GetChild(0);
            childTransform.position = new Vector3(childTransform.position.x, childTransform.position.y, 0);
            SpriteRenderer childRenderer = childTransform.GetComponentInChildren<SpriteRenderer>();
            childRenderer.sortingOrder = aniInner3Order + 1;
            childRenderer.sharedMaterial = FlowerAniResRef.instance.flowerEffectMaterial;
        }

        renderer = transform.Find("Img").GetComponentInChildren<SpriteRenderer>();
        renderer.sprite = sprite;
        renderer.sortingOrder = aniInner3Order;
    }

    public void disappear()
    {
        // The static image is hidden while the two disappear clips play in its place.
        transform.Find("Img").gameObject.SetActive(false);
        aniInner3d.SetActive(true);
        aniInner3d.GetComponent<AniEvent>().onAniEnd = onDisappearAniFinish;
        aniInner3d.GetComponent<Animator>().Play("3_d");

        aniInner3e.SetActive(true);
        aniInner3e.GetComponent<AniEvent>().onAniEnd = onDisappearAniFinish;
        aniInner3e.GetComponent<Animator>().Play("3_e");
    }

    public void onDisappearAniFinish()
    {
        onDisappearAniFinishCounter++;
        // Completion needs the end events of both 3d and 3e, in either order. The counter is reset
        // first, so the next disappear starts from zero.
        if (onDisappearAniFinishCounter == 2)
        {
            onDisappearAniFinishCounter = 0;
            onDisappearFinish();
            if (onAniFinishDelegate != null)
            {
                onAniFinishDelegate.Invoke();
                // Both end hooks are detached only on this branch, after the owner's delegate has
                // run.
                aniInner3d.GetComponent<AniEvent>().onAniEnd = null;
                aniInner3e.GetComponent<AniEvent>().onAniEnd = null;
            }
        }
    }

    public void onDisappearFinish()
    {
        aniInner3d.SetActive(false);
        aniInner3e.SetActive(false);
    }

    public void disappearBack()
    {
        aniInner3d.SetActive(true);
        aniInner3d.GetComponent<Animator>().Play("3_d_back");
        // The reversed clips report through the begin hook rather than the end hook, so completion
        // counts when each clip raises its begin event.
        aniInner3d.GetComponent<AniEvent>().onAniBegin = onDisappearBackAniFinish;


        aniInner3e.SetActive(true);
        aniInner3e.GetComponent<Animator>().Play("3_e_back");
        aniInner3e.GetComponent<AniEvent>().onAniBegin = onDisappearBackAniFinish;
    }

    public void onDisappearBackAniFinish()
    {
        onDisappearbackAniFinishCounter++;
        if (onDisappearbackAniFinishCounter == 2)
        {
            onDisappearbackAniFinishCounter = 0;
            onDisappearBackFinish();
            if (onAniFinishDelegate != null)
            {
                onAniFinishDelegate.Invoke();
                aniInner3d.GetComponent<AniEvent>().onAniBegin = null;
                aniInner3e.GetComponent<AniEvent>().onAniBegin = null;
            }
        }
    }

    public void onDisappearBackFinish()
    {
        aniInner3d.SetActive(false);
        aniInner3e.SetActive(false);
        transform.Find("Img").gameObject.SetActive(true);
    }

    public void appear()
    {
        aniInner3c.SetActive(true);
        aniInner3c.GetComponent<Animator>().Play("3_c");
        aniInner3c.GetComponent<AniEvent>().onAniEnd = onAppearAniFinish;

    }

    public void onAppearAniFinish()
    {
        onAppearAniFinishCounter++;
        // Only 3c reports here, so the first call completes it.
        if (onAppearAniFinishCounter == 1)
        {
            onAppearFinish();
            onAppearAniFinishCounter = 0;
            if (onAniFinishDelegate != null)
            {
                onAniFinishDelegate.Invoke();
                aniInner3c.GetComponent<AniEvent>().onAniEnd = null;
            }
        }
    }

    public void onAppearFinish()
    {
        aniInner3c.SetActive(false);
        transform.Find("Img").gameObject.SetActive(true);
    }

    public void appearBack()
    {
        transform.Find("Img").gameObject.SetActive(false);
        aniInner3c.SetActive(true);
        aniInner3c.GetComponent<Animator>().Play("3_c_back");
        // Like disappearBack, this uses the begin hook. It needs no counter because only 3c
        // reports, and Img stays hidden because onAppearBackFinish only deactivates 3c.
        aniInner3c.GetComponent<AniEvent>().onAniBegin = onAppearBackAniFinish;
    }

    public void onAppearBackAniFinish()
    {
        onAppearBackFinish();
        if (onAniFinishDelegate != null)
        {
            onAniFinishDelegate.Invoke();
            aniInner3c.GetComponent<AniEvent>().onAniBegin = null;
        }
    }

    public void onAppearBackFinish()
    {
        aniInner3c.SetActive(false);
    }

    /// <summary>
    /// Plays 3e alone and hides it when it ends, without calling onAniFinishDelegate. It replaces
    /// whatever end hook disappear put on 3e.
    /// </summary>
    public void effect()
    {
        aniInner3e.SetActive(true);
        aniInner3e.GetComponent<AniEvent>().onAniEnd = onEffectFinish;
        aniInner3e.GetComponent<Animator>().Play("3_e");
    }

    public void onEffectFinish()
    {
        aniInner3e.SetActive(false);
    }
}
