using UnityEngine;

public class NGameMenu : MonoBehaviour
{
    public static NGameMenu Instance;

    public enum GameState
    {
        STARTED,
        WON,
        LOST
    }

    // The round runs from the scene's start; scripts that check for STARTED stand still after it.
    public GameState State = GameState.STARTED;

    void Awake()
    {
        Instance = this;
    }

    public void OnWon()
    {
        State = GameState.WON;
    }

    public void OnLost()
    {
        State = GameState.LOST;
    }
}
