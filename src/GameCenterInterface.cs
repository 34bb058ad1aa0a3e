/*
 * One shared instance passes numbers to UnityEngine.Social. The score goes to the "HighScore"
 * board and the layer count to the "MaxLayers" board. Each result is only logged. ShowLeaderboard
 * opens the platform's own leaderboard screen.
 */
using UnityEngine;

/// <summary>
/// The game's bridge to Game Center's leaderboards, through UnityEngine.Social.
/// </summary>
public class GameCenterInterface
{
    public static readonly GameCenterInterface instance = new GameCenterInterface();

    private const string SCORE_BOARD = "HighScore";
    private const string LAYER_BOARD = "MaxLayers";

    public void SubmitScore(int score)
    {
        Social.ReportScore(score, SCORE_BOARD, ReportHandler);
    }

    public void SubmitMaxLayers(int layers)
    {
        Social.ReportScore(layers, LAYER_BOARD, ReportHandler);
    }

    public void ShowLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }

    private void ReportHandler(bool success)
    {
        Debug.Log("ReportScore() success = " + success);
    }
}
