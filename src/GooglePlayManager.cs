/*
 * Persistent singleton that activates the Play Games platform at Start and signs in straight away;
 * TryLogin repeats the sign-in on demand unless the user is already authenticated. Both sign-in
 * callbacks store the player id. On the first successful sign-in per install, tracked by the
 * PlayerPrefs key isFirst, they also start OptionManager.LoadCoroutine(false) on this object.
 * Achievement and leaderboard screens are opened through the Social API.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GooglePlayManager : MonoBehaviour
{
    private static string googlePlayId = string.Empty;
    private static GooglePlayManager instance = null;
    public static GooglePlayManager Instance { get { return instance; } }
    /// <summary>
    /// Holds the id from the last successful sign-in and stays empty before one.
    /// </summary>
    public static string GooglePlayId
    {
        get
        {
            if(googlePlayId.Equals(string.Empty))
            {
                return string.Empty;
            }
            return googlePlayId;
        }
    }
    private void Awake()
    {
        if (instance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }
    void Start()
    {
        Init();
    }

    /// <summary>
    /// Asks the platform directly, so it can differ from whether googlePlayId has been set.
    /// </summary>
    public static bool IsLogin { get { return PlayGamesPlatform.Instance.IsAuthenticated(); } }

    public void TryLogin()
    {
        if (Social.localUser.authenticated)
        {
            return;
        }

        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                googlePlayId = Social.localUser.id;
                if (PlayerPrefs.GetInt("isFirst", 0) == 0)
                {
                    StartCoroutine(OptionManager.LoadCoroutine(false));
                    PlayerPrefs.SetInt("isFirst", 1);
                }
            }
            Debug.Log(success);
        });
    }

    void Init()
    {
        // The platform is initialised and activated before authenticating, so that Social calls
        // here and in TryLogin go to Play Games.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                googlePlayId = Social.localUser.id;

                if (PlayerPrefs.GetInt("isFirst", 0) == 0)
                {
                    StartCoroutine(OptionManager.LoadCoroutine(false));

                    PlayerPrefs.SetInt("isFirst", 1);
                }
            }
            Debug.Log(success);
        });
    }

    public void ShowAchievements()
    {
        Social.ShowAchievementsUI();
    }

    public void ShowLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }
}
