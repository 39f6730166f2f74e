/*
 * Holds the current and best scores, mirrors each into its Text, and raises the best whenever the
 * score passes it. The best is stored and sent to the Google Play leaderboard only after a score
 * has beaten it, on game over, win, restart or pause.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    GameManager gm;
    public Text scoreText, bestScoreText;
    private int score, bestScore;
    /// <summary>
    /// Set only by UpdateBestScore, so assigning BestScore directly, as loading and Undo do, does
    /// not trigger a save.
    /// </summary>
    bool bestScoreUpdated;

    public int Score
    {
        get
        {
            return score;
        }
        set
        {
            score = value;
            scoreText.text = score.ToString();

            if (score > BestScore)
            {
                UpdateBestScore(score);
            }
        }
    }
    public int BestScore
    {
        get
        {
            return bestScore;
        }
        set
        {
            bestScore = value;
            bestScoreText.text = "★"+bestScore.ToString()+"★";
        }
    }
   

    void UpdateBestScore(int score)
    {
        BestScore = score;
        bestScoreUpdated = true;
    }

    void Start()
    {
        gm = GameManager.instance;
        gm.OnGameOver += SaveBestScore;
        gm.OnGameWon += SaveBestScore;

        if (ES2.Exists("BestScore"))
        {
            // The best score is loaded before the current score, so a loaded score is compared
            // against the stored best.
            BestScore = ES2.Load<int>("BestScore");
        }

        if (ES2.Exists("CurrentScore"))
        {
            Score = ES2.Load<int>("CurrentScore");
        }
    }

    public void SaveBestScore()
    {
        if (!bestScoreUpdated)
            return;

        ES2.Save<int>(BestScore, "BestScore");

        GooglePlayScript.AddScoreToLeaderboard("YOUR_LEADERBOARD_ID", bestScore);
    }

    public void SaveCurrentScore()
    {
        ES2.Save<int>(Score, "CurrentScore");
        print("saved score: " + Score);
    }
}
