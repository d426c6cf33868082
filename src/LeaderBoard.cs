/*
 * Signs in to Google Play Games and shows or reports to its leaderboard through Unity's Social
 * API. AuthenticateUser builds a default configuration, activates the Play Games platform so
 * Social calls go to it, and then starts sign-in. ShowLeaderBoard only starts sign-in when the
 * user is not signed in and returns without opening the board, so the user has to call it again.
 * Reporting a score does nothing while no one is signed in.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class LeaderBoard : MonoBehaviour
{

    public static string leaderBoardIdIos = "best_score_helix";
    // Use this for initialization
    void Start()
    {
        PlayGamesPlatform.DebugLogEnabled = true;
    }

    public void AuthenticateUser()
    {
        PlayGamesClientConfiguration configuration =
            new PlayGamesClientConfiguration.Builder()
            .Build();
        PlayGamesPlatform.InitializeInstance(configuration);
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Play Games platform. This will make it the default
        // implementation of Social.Active
        PlayGamesPlatform.Activate();
        // Sign-in finishes later through this callback, and its result is only logged.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Debug.Log("Log in success ");
            }
            else
            {
                Debug.Log("Log in unsuccessful");
            }
        });
    }

    public static bool isAuthenticated() { return Social.localUser.authenticated; }

    /**
     *  Method to Add  Score
     * @ score  
     */
    public static void AddScoreToLearderBoard(long score)
    {
        var leaderboardId = "YOUR_LEADERBOARD_ID";
        // If no one is signed in, the score is dropped: it is neither reported nor queued.
        if (isAuthenticated())
        {
            Debug.Log("Reporting score " + score + " on leaderboard " + leaderboardId);
            Social.ReportScore(score, leaderboardId, (bool success) => {
                if (success)
                {
                    Debug.Log("Reported score successfully");
                }
                else
                {
                    Debug.Log("Failed to report score");
                }

                Debug.Log(success ? "Reported score successfully" : "Failed to report score");
                Debug.Log("New Score:" + score);
            });
        }
    }
    /**
     *  Method to Show Leader Board
     */
    public void ShowLeaderBoard()
    {
        if (!Social.localUser.authenticated)
        {
            print("login false");
            AuthenticateUser();
            return;
        }
        else
        {
            print("Logged in");
            Social.ShowLeaderboardUI();
        }
    }
}
