/// <summary>
/// Names the game's three scenes: Enter, Levels and Game.
/// </summary>
public enum GameScene
{
    Enter,
    Levels,
    Game
}
