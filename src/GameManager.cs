using UnityEngine.Events;

/// <summary>
/// Starts and ends the game. Other objects also run their coroutines on it.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    public UnityEvent OnGameStart = new UnityEvent();
    public UnityEvent OnGameEnd = new UnityEvent();

    public void StartGame() => OnGameStart.Invoke();

    public void EndGame() => OnGameEnd.Invoke();
}
