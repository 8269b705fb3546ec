/*
 * Signs the player into Google Play Games and posts the star count to one leaderboard. Start
 * activates the platform. Both login methods then authenticate and submit GManager's current star
 * total, but only LogIn opens the leaderboard UI. OnShowLeaderBoard logs in first when needed, and
 * OnSubmitScore does nothing until a user is authenticated.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;

using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Leaderboard : MonoBehaviour
{
    private static Leaderboard m_sInstnace = null;

    public static Leaderboard Instance
    {
        get { return m_sInstnace; }
    }

    private void Awake()
    {
        m_sInstnace = this;
    }

    private void Start()
    {
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = false;
        // Activate the Google Play Games platform
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
    }

    public void LogInWOShow()
    {
        // Notifies the ad controller before the sign-in flow starts, the same call
        // Purchaser.BuyIAP makes before a purchase.
        AdmobController.Instance.NotGoodToShowFocus();
        // Activate in Start makes Social route to Play Games, so this reaches the same local user
        // the other methods check.
        Social.localUser.Authenticate(success =>
        {
            if (success)
            {
                // Storework in login to get score in leaderboard.
                OnSubmitScore(GManager.Instance.playerInfo.m_Star);
            }
            else
            {
                //Log in fail.
            }
        });
    }

    public void LogIn()
    {
        GooglePlayGames.PlayGamesPlatform.Instance.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                // Storework in login to get score in leaderboard.
                OnSubmitScore(GManager.Instance.playerInfo.m_Star);
                OnShowLeaderBoard();
            }
            else
            {
                //Log in fail.
            }
        });
    }

    public void OnShowLeaderBoard()
    {
        if (GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }
        else
        {
            // On success LogIn calls back into this method, which then finds the user
            // authenticated and shows the UI. A failed login stops there with no retry.
            LogIn();
        }
    }

    public void OnSubmitScore(int score)
    {
        // Calls made while unauthenticated are dropped silently.
        if (GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated)
        {
            // Update to score.
            GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(score, GlobalConfig.LEADERBOARD_ID, (bool success) => {
                if (success)
                {
                    //Update score success!
                }
                else
                {
                    //Update score fail!
                }
            });
        }
    }

    public void OnLogOut()
    {
        PlayGamesPlatform.Instance.SignOut();
    }

}
