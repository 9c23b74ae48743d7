/// <summary>
/// Holds the game state and the state before a pause.
/// </summary>
public class GameStateManager : Singleton<GameStateManager>
{
    private GameState state;
    private GameState prevState;

    public void SetState(GameState newState)
    {
        state = newState;
    }

    public GameState GetState()
    {
        return state;
    }

    public void SetPrevState(GameState newState)
    {
        prevState = newState;
    }

    public GameState GetPrevState()
    {
        return prevState;
    }
}
