/*
 * Reports scores to the platform's Social leaderboards. Start begins authentication and stores the
 * result. OnEnable hooks two listeners to the GameManager's game-end event, and these send the
 * best score and the current level to their leaderboard IDs. Reports made before authentication
 * succeeds, or after it fails, are skipped and not retried.
 */
using UnityEngine;

public class LeaderboardManager : Singleton<LeaderboardManager>
{
    // IDs de leaderboard (deberás cambiar estos IDs para cada juego)
    public string leaderboardIDScore = "bestscore";
    public string leaderboardIDLevel = "level";

    private bool isAuthenticatedToGameCenter;

    private void Start()
    {
        AuthenticateToGameCenter();
    }

    private void OnEnable()
    {
        Singleton<GameManager>.Instance.OnGameEnd.AddListener(OnGameEnd);
        Singleton<GameManager>.Instance.OnGameEnd.AddListener(ReportLevel);
    }

    private void ReportLevel()
    {
        ReportScore(Singleton<LevelManager>.Instance.Level, leaderboardIDLevel);
    }

    private void OnGameEnd()
    {
        // Reportamos el best score del jugador.
        ReportScore(Singleton<ScoreManager>.Instance.BestScore,leaderboardIDScore);
    }

    public void AuthenticateToGameCenter()
    {
        Social.localUser.Authenticate(success => isAuthenticatedToGameCenter = success);
    }

    public void ReportScore(long score, string leaderboardID)
    {
        // The flag is set only in the authentication callback, so reports are skipped until that
        // callback returns success.
        if (isAuthenticatedToGameCenter)
            Social.ReportScore(score, leaderboardID, success => Debug.Log("Score reported: " + success));
    }

    public void ShowLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }

}
