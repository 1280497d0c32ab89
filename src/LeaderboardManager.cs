using UnityEngine;


/// <summary>
/// Leaderboards through Unity's Social API: sign in, report a score to a named board, show the board.
/// </summary>
public class LeaderboardManager : MonoBehaviour
{
    public static string leaderboardID = "levels_completed";

    public static void AuthenticateToGameCenter()
    {
        Social.localUser.Authenticate(success => Debug.Log("Authentication " + (success ? "successful" : "failed")));
    }

    public static void ReportScore(long score, string leaderboardID)
    {
        Social.ReportScore(score, leaderboardID, success => Debug.Log("Score " + score + (success ? " reported" : " not reported")));
    }

    public static void ShowLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }
}

public class LeaderboardView : MonoBehaviour
{

    private string leaderBoardID = "PROVIDE_YOUR_LEADERBOARD_ID_HERE";


    public void OnLogin(string id)
    {
        LeaderboardManager.AuthenticateToGameCenter();
    }

    public void OnShowLeaderboard()
    {
        LeaderboardManager.ShowLeaderboard();
    }



    public void OnPostScore()
    {
        // Sends a fixed score of 100 to the board.
        LeaderboardManager.ReportScore(100, leaderBoardID);
    }
}
