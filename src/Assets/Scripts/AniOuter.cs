/// <summary>
/// the outter ring: as AniMiddle, with two layers, child(0) and child(1), each with its "Img" (sprites 0 and 1).
/// </summary>
public class AniOuter : AniMiddle {
    /// <summary>
    /// Defaults set here, so this ring plays clips "0_c", "0_d" and so on, and takes sprites from
    /// index 0.
    /// </summary>
    public AniOuter() {
        aniName = "0";
        spriteIndex = 0;
    }
}
