using UnityEngine;

/// <summary>
/// the flower sprites (0 and 1 outter, 2 middle, 3 inner), materials and the flower prefab.
/// </summary>
public class FlowerAniResRef : MonoBehaviour {
    /// <summary>
    /// Set in Awake; Item.create and AniMiddle read it, so this Awake must have run first.
    /// </summary>
    public static FlowerAniResRef instance;
    /// <summary>
    /// Field names must be a FlowerType name plus a sprite index, because AniMiddle finds them by
    /// reflection.
    /// </summary>
    public Sprite Black0, Black1, Black2, Black3;
    public Sprite Blue0, Blue1, Blue2, Blue3;
    public Sprite Green0, Green1, Green2, Green3;
    public Sprite Red0, Red1, Red2, Red3;
    public Sprite Yellow0, Yellow1, Yellow2, Yellow3;
    public Material flowerMaterial;
    public Material flowerEffectMaterial;
    public GameObject flowerPrefs;

    void Awake() {
        instance = this;
    }
}
