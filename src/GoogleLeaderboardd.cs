/*
 * Keeps one persistent component that signs the player into Google Play Games, posts the player's
 * level as a leaderboard score and opens the leaderboard view. Asking for the leaderboard while
 * signed out sets a flag and starts sign-in; the sign-in callback posts the score, and a
 * successful post then opens the leaderboard.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class GoogleLeaderboardd : MonoBehaviour
{

    public static GoogleLeaderboardd _instance = null;
    bool askedForShowLeaderBoard;
    public string leaderboardID;

    // Use this for initialization
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            // Only this duplicate component is removed; its GameObject stays.
            Destroy(this);
        }
    }

    public void InitializeGooglePlayServices()
    {
        GooglePlayGames.PlayGamesPlatform.Activate();

        // When already signed in, this posts nothing.
        if (!Social.localUser.authenticated)
        {

            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Debug.Log("User Authenticated");
                    postMyHighScore(GameManagerNew.instance._playerController._playerScript.GetPlayerLevel());
                }
                else
                {
                    Debug.Log("Authentication failed.");
                }
            });
        }
    }

    public void postMyHighScore(int _trophies)
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(_trophies, leaderboardID, success =>
            {
                if (success)
                {
                    // Set only by showLeaderboardUI when the user was signed out.
                    if (askedForShowLeaderBoard)
                    {
                        showLeaderboardUI();
                    }
                    Debug.Log("Score posted Succesfully");
                }
                else
                {
                    Debug.Log("Failed to post score");
                }

                // Cleared after success or failure, so a later post won't open the view.
                askedForShowLeaderBoard = false;
            });
        }
    }

    public void showLeaderboardUI()
    {
        askedForShowLeaderBoard = true;
        if (Social.localUser.authenticated)
        {
            Debug.Log("ShowingLeaderboard");
            Social.ShowLeaderboardUI();
            askedForShowLeaderBoard = false;
        }
        else
        {
            InitializeGooglePlayServices();
        }
    }
}
