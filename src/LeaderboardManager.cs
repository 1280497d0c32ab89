using UnityEngine;


/// <summary>
/// Every method here has an empty body, so calls have no effect.
/// </summary>
public class LeaderboardManager : MonoBehaviour
{
    public static string leaderboardID = "levels_completed";

    public static void AuthenticateToGameCenter()
    {

    }

    public static void ReportScore(long score, string leaderboardID)
    {

    }

    public static void ShowLeaderboard()
    {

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
        // Sends a fixed score of 100 through ReportScore, which does nothing.
        LeaderboardManager.ReportScore(100, leaderBoardID);
    }
}
