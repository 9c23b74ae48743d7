/// <summary>
/// Whether a battle is on, none is, or the game is paused.
/// </summary>
public enum GameState
{
    NoBattle,
    Battle,
    Paused
}
