/*
 * Keeps shared settings and player data across scenes, and syncs points and the best score between
 * PlayerPrefs and a remote service. Start sets up Google Play Games, fills default ad settings and
 * loads local values in offline mode. SignIn authenticates the user and loads the player record
 * through CreateLoad. Progress reaches 1.0 once AdDataLoaded and GameDataLoaded are both set.
 * Points and the best score are stored locally 420 above their value: every read subtracts 420 and
 * every write adds it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.UI;


public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Seconds allowed per question; GameController resets it to 5 for each run and lowers it as
    /// the score rises.
    /// </summary>
    public float PlayTime;
    /// <summary>
    /// Set when player data comes from PlayerPrefs instead of the server.
    /// </summary>
    public bool OfflineMode;
    public Text t;
    public Data GameData;
    public AdData adData;
    [HideInInspector]
    public float Progress;
    /// <summary>
    /// Singleton assigned in Start; GameController reads it for timing, player data and server
    /// updates.
    /// </summary>
    public static GameManager gameManager;

    /// <summary>
    /// Endpoint that CreateLoad posts to in order to create or return the player record.
    /// </summary>
    string URL_CR = "https://studio.example/math_puzzle_one/create_get.php";
    /// <summary>
    /// Endpoint that Update_Server posts points and the best score to.
    /// </summary>
    string URL_UD = "https://studio.example/math_puzzle_one/update.php";
    /// <summary>
    /// Endpoint that GetAdData posts the app package to.
    /// </summary>
    string URL_AD = "https://studio.example/math_puzzle_one/get_ad_data.php";

    private bool AdDataLoaded;
    private bool GameDataLoaded;

    /// <summary>
    /// Counts app launches in OpenTime; on the first launch it seeds HighScore and Points at 420 so
    /// that both read back as 0.
    /// </summary>
    private void Awake()
    {
        int openTime = PlayerPrefs.GetInt("OpenTime");

        if (openTime == 0) // set to 0 for first time, so 0. The goal can NEVER be reached if HighScore becomes less tha 420 any possibility.
        {
            PlayerPrefs.SetInt("HighScore", 420);
            PlayerPrefs.SetInt("Points", 420);
        }
        
        openTime++;
        PlayerPrefs.SetInt("OpenTime", openTime);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Keeps this object alive across scene loads.
        DontDestroyOnLoad(this);

        gameManager = this;
        GameData = new Data();
        adData = new AdData();
        Progress = 0.3f;

        // Requests the player's email, a server auth code and an ID token; the email is read later
        // through the cast in SignIn.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                                                            .RequestEmail()
                                                            .RequestServerAuthCode(false)
                                                            .RequestIdToken()
                                                            .Build();

        PlayGamesPlatform.InitializeInstance(config);
        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();

        // Default ad settings: an ad check every 5 plays, empty ids and no new-game offer.
        adData.AdFrequency = 5;
        adData.App_Id_Android = string.Empty;
        adData.App_Id_iOS = string.Empty;
        adData.Banner_Id_Android = string.Empty;
        adData.Banner_Id_iOS = string.Empty;
        adData.In_Id_Android = string.Empty;
        adData.In_Id_iOS = string.Empty;
        adData.Reward_Id_Android = string.Empty;
        adData.Reward_Id_iOS = string.Empty;
        adData.IsNewGameAvailable = false;
        adData.NewGamePackage = string.Empty;
        adData.AdImageLink = string.Empty;
        adData.BannerFormat = 2;
        AdDataLoaded = true;  // There is no Json in Server.
        // Starts offline with values read from PlayerPrefs, and Progress jumps to 1.0 within this
        // same call.
        OfflineMode = true;
        GameData.Points = PlayerPrefs.GetInt("Points") - 420;
        GameData.HighScore = PlayerPrefs.GetInt("HighScore") - 420;
        Progress = 1.0f;
    }

    /// <summary>
    /// Posts the app package and, on success, replaces adData with the JSON reply. On error it
    /// falls back to the same defaults as Start, and AdDataLoaded is set in both cases.
    /// </summary>
    IEnumerator GetAdData()
    {
        //LOADING DATA
        WWWForm data = new WWWForm();
        data.AddField("package", Application.identifier);
        Debug.Log("Ad data for package: " + Application.identifier);
        WWW www = new WWW(URL_AD, data);
        yield return www;
        if (www.error == null)
        {
            adData = JsonUtility.FromJson<AdData>(www.text);
            AdDataLoaded = true;

            if (AdDataLoaded && GameDataLoaded)
            {
                Progress = 1.0f;
            }
        }
        else
        {
            adData.AdFrequency = 5;
            adData.App_Id_Android = string.Empty;
            adData.App_Id_iOS = string.Empty;
            adData.Banner_Id_Android = string.Empty;
            adData.Banner_Id_iOS = string.Empty;
            adData.In_Id_Android = string.Empty;
            adData.In_Id_iOS = string.Empty;
            adData.Reward_Id_Android = string.Empty;
            adData.Reward_Id_iOS = string.Empty;
            adData.IsNewGameAvailable = false;
            adData.NewGamePackage = string.Empty;
            adData.AdImageLink = string.Empty;
            adData.BannerFormat = 2;
            AdDataLoaded = true;  ///There is no Json in Server. 

            if (AdDataLoaded && GameDataLoaded)
            {
                Progress = 1.0f;
            }
        }
    }

    /// <summary>
    /// Authenticates the local user. On success it loads the server record; on failure it falls
    /// back to local values in offline mode.
    /// </summary>
    public void SignIn()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Progress = 0.5f;
                // StartCoroutine has to run on the main thread, so the authentication callback
                // hands the work to the game thread.
                GooglePlayGames.OurUtils.PlayGamesHelperObject.RunOnGameThread(() =>
                {
                    StartCoroutine(CreateLoad(Social.localUser.id, Social.localUser.userName, ((PlayGamesLocalUser)Social.localUser).Email));
                    Debug.Log("Local user's email retrieved");
                });
            }
            else
            {
                OfflineMode = true;
                GameData.Points = PlayerPrefs.GetInt("Points") - 420;
                GameData.HighScore = PlayerPrefs.GetInt("HighScore") - 420;

                GameDataLoaded=true;
                if (AdDataLoaded && GameDataLoaded)
                {
                    Progress = 1.0f;
                }
            }
        });
    }

    public void SignOut()
    {
        PlayGamesPlatform.Instance.SignOut();
    }


    /// <summary>
    /// Fetches the player record. It reconciles that record with local values only when this id was
    /// the last one logged in; for any other user the server values replace the local ones.
    /// Example: server 100 points and best 30 against local 150 and 25 gives 150 and 30, which are
    /// then pushed back to the server.
    /// </summary>
    IEnumerator CreateLoad(string id = "", string name = "", string email = "")
    {
        WWWForm data = new WWWForm();
        data.AddField("id", id);
        data.AddField("name", name);
        data.AddField("email", email);
        WWW www = new WWW(URL_CR, data);

        yield return www;
        if (www.error == null)//no error detected
        {
            GameData = JsonUtility.FromJson<Data>(www.text);
            int high_score = PlayerPrefs.GetInt("HighScore") - 420;
            int points = PlayerPrefs.GetInt("Points") - 420;
            if (PlayerPrefs.GetString("LastLoggedUserId").Equals(id)) // Status reported only by Logged Users
                                                                      // to avoid confusion with highscore
            {
                // When the server is behind in either value, each value is raised to the larger
                // one; Update_Server then sets GameDataLoaded.
                if (GameData.HighScore < high_score || GameData.Points < points) // Keep high score and points in check with Google BEST -  Local saved best
                {
                    points = Mathf.Max(GameData.Points, points);
                    high_score = Mathf.Max(GameData.HighScore, high_score);
                    StartCoroutine(Update_Server(Social.localUser.id, points, high_score));
                    GameData.Points = points;
                    GameData.HighScore = high_score;
                }
                else
                      if (GameData.HighScore > high_score || GameData.Points > points)
                {
                    PlayerPrefs.SetInt("HighScore", GameData.HighScore + 420);
                    PlayerPrefs.SetInt("Points", GameData.Points + 420);

                    GameDataLoaded=true;
                    if (AdDataLoaded && GameDataLoaded)
                    {
                        Progress = 1.0f;
                    }
                }
                else
                {
                    GameDataLoaded=true;
                    if (AdDataLoaded && GameDataLoaded)
                    {
                        Progress = 1.0f;
                    }
                }

            }
            else
            {
                GameDataLoaded=true;
                if (AdDataLoaded && GameDataLoaded)
                {
                    Progress = 1.0f;
                }
            }

            // Runs in every success case, so PlayerPrefs and LastLoggedUserId end up matching
            // GameData.
            PlayerPrefs.SetInt("HighScore", GameData.HighScore + 420);
            PlayerPrefs.SetInt("Points", GameData.Points + 420);
            PlayerPrefs.SetString("LastLoggedUserId", id);

        }
        else
        {
            // On a request error the game runs offline from PlayerPrefs.
            OfflineMode = true;

            GameData.Points = PlayerPrefs.GetInt("Points") - 420;
            GameData.HighScore = PlayerPrefs.GetInt("HighScore") - 420;

            GameDataLoaded=true;
            if (AdDataLoaded && GameDataLoaded)
            {
                Progress = 1.0f;
            }
        }
    }


    /// <summary>
    /// Pushes the current GameData under the signed-in user's id.
    /// </summary>
    public void ServerUpdate()
    {
        StartCoroutine(Update_Server(Social.localUser.id, GameData.Points, GameData.HighScore));
    }

    /// <summary>
    /// Posts the values and sets GameDataLoaded once the request finishes, whether or not it
    /// succeeded.
    /// </summary>
    IEnumerator Update_Server(string id, int points, int high_score)
    {
        WWWForm data = new WWWForm();
        data.AddField("id", id);
        data.AddField("points", points);
        data.AddField("high_score", high_score);
        WWW www = new WWW(URL_UD, data);

        yield return www;
        GameDataLoaded=true;
        if (AdDataLoaded && GameDataLoaded)
        {
            Progress = 1.0f;
        }
    }

}
