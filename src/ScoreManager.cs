/*
 * Keeps the current score and the best score on a singleton and raises a UnityEvent with the new
 * value when either one changes. IncreaseScore adds to the score and then offers the total as a
 * best score. The best score only ever rises, and each rise is written to PlayerPrefs. OnGameStart
 * reads that stored value back when the game manager signals a start.
 */
using UnityEngine;
using UnityEngine.Events;

//Requires: Singleton

[System.Serializable]
public class ScoreUnityEvent : UnityEvent<int> { }

public class ScoreManager : Singleton<ScoreManager>
{
    [SerializeField] private ScoreUnityEvent onScoreChange = default;
    [SerializeField] private ScoreUnityEvent onBestScoreChange = default;

    public ScoreUnityEvent OnScoreChange => onScoreChange;
    public ScoreUnityEvent OnBestScoreChange => onBestScoreChange;

    private int score;
    public int Score
    {
        get => score;
        set
        {
            score = value;
            onScoreChange.Invoke(score);
        }
    }

    private int bestScore;
    public int BestScore
    {
        get => bestScore;
        set
        {
            // A lower or equal value is ignored, so no event fires and nothing is saved; a best of
            // 10 offered 8 stays 10.
            if (value > bestScore)
            {
                bestScore = value;

                PlayerPrefs.SetInt("BestScore", bestScore);

                onBestScoreChange.Invoke(bestScore);
            }
        }
    }

    public void IncreaseScore(int amount)
    {
        Score += amount;
        BestScore = Score;
    }

    private void OnGameStart()
    {
        // This goes through the rising-only setter, so the stored best takes effect only if it
        // beats the value held now.
        BestScore = PlayerPrefs.GetInt("BestScore", 0);
    }

    //Unity's methods

    private void OnEnable()
    {
        GameManager.Instance.OnGameStart.AddListener(OnGameStart);
    }

    private void OnDisable()
    {
        // Instance returns null while the application quits, so the listener is not removed then.
        if (GameManager.Instance != null)
            GameManager.Instance.OnGameStart.RemoveListener(OnGameStart);
    }
}
