/*
 * Connects to the platform game service through UM_GameServiceManager and records leaderboard and
 * achievement values. Authenticate attaches the connect and disconnect handlers and starts the
 * connection, and the static connected flag those handlers maintain gates every remote write. Each
 * set method first saves the value as a float in PlayerPrefs under the ServiceGameCenter_ prefix
 * plus the id. Each get method returns that local copy, or asks the service when get_from_remote
 * is true.
 */
using UnityEngine;


public class ServiceGameCenter : Service<ServiceGameCenter>
{

    private static bool connected;


    public void Authenticate()
    {
        // Removing the handlers before adding them keeps repeated Authenticate calls from
        // attaching them more than once.
        UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
        UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
        SA_Singleton<UM_GameServiceManager>.Instance.Connect();

        Debug.Log("* * * (Game Center) Trying to Authenticate ...");
    }
    public bool IsReady()
    {
        return (connected);
    }

    public void BoardShow()
    {
        SA_Singleton<UM_GameServiceManager>.Instance.ShowLeaderBoardsUI();
        Debug.Log("* * * (Game Center) Show Leaderboard Panel");
    }
    public void AchvmShow()
    {
        SA_Singleton<UM_GameServiceManager>.Instance.ShowAchievementsUI();
        Debug.Log("* * * (Game Center) Show Achievments Panel");
    }


    static string PPrefix = "ServiceGameCenter_";
    // . . . . . . . . .
    // LEADERBOARDS
    // . . . . . . . . .
    public void BoardSet(string id, long hiScore)
    {
        // Leaderboards and achievements share one key space, so a leaderboard and an achievement
        // with the same id overwrite each other's local value.
        string key = PPrefix + id;
        // The local copy is always written, even when the remote submit is skipped.
        PlayerPrefs.SetFloat(key, hiScore);
        Debug.Log("* * * (Game Center) Leaderboard SET value to 'LOCAL'");

        if (IsReady())
        {
            // The submit handler is reattached the same way, so each submission logs its result
            // only once.
            UM_GameServiceManager.ActionScoreSubmitted -= HandleActionScoreSubmitted;
            UM_GameServiceManager.ActionScoreSubmitted += HandleActionScoreSubmitted;
            SA_Singleton<UM_GameServiceManager>.Instance.SubmitScore(id, hiScore);
            Debug.Log("* * * (Game Center) Leaderboard SET value to 'REMOTE'");
        }
        else
        {
            Debug.LogError("# # # (Game Center) Leaderboard SET value to 'REMOTE': No Ready");
        }
    }
    public long BoardGet(string id, bool get_from_remote = false)
    {
        // request from UGS remote server
        if (get_from_remote)
        {
            UM_Score s = SA_Singleton<UM_GameServiceManager>.Instance
                                                        .GetCurrentPlayerScore(id, UM_TimeSpan.ALL_TIME,
                                                                            UM_CollectionType.GLOBAL);

            long myscore = 0;
            // The remote score is read by parsing its string form; anything that does not parse as
            // a long returns 0.
            if (long.TryParse(s.ToString(), out myscore))
            {
                return (myscore);
            }
            else
            {
                return (0);
            }
        }


        // local read:
        string key = PPrefix + id;
        if (PlayerPrefs.HasKey(key))
        {
            // The value is stored as a float, so it is cast back to long on read.
            long value = (long)PlayerPrefs.GetFloat(key);
            return (value);
        }
        return (0);
    }
    // . . . . . . . . .
    // ACHIVEMENTS
    // . . . . . . . . .
    public void AchvmSet(string id, float hiScore)
    {
        string key = PPrefix + id;
        PlayerPrefs.SetFloat(key, hiScore);
        Debug.Log("* * * (Game Center) Achievements SET value to 'LOCAL'");
		
        if (IsReady())
        {
            // The value is sent as an increment to the achievement, while the local copy holds the
            // value passed in, not a running total.
            SA_Singleton<UM_GameServiceManager>.Instance.IncrementAchievement(id, hiScore);
            Debug.Log("* * * (Game Center) Achievements SET value to 'REMOTE'");
        }
    }
    public float AchvmGet(string id, bool get_from_remote = false)
    {
        // request from UGS remote server
        if (get_from_remote)
        {
            float myscore = SA_Singleton<UM_GameServiceManager>.Instance
                                                        .GetAchievementProgress(id);
            return (myscore);
        }

        // local read:
        string key = PPrefix + id;
        if (PlayerPrefs.HasKey(key))
        {
            float value = PlayerPrefs.GetFloat(key);
            return (value);
        }
        return (0);
    }

    private void HandleActionScoreSubmitted(UM_LeaderboardResult res)
    {
        if (res.IsSucceeded)
        {
            Debug.Log("* * * (Game Center) Score submitted !");
        }
        else
        {
            Debug.Log("* * * (Game Center) Score submission failed: " + res.Error.Code + " / " + res.Error.Description);
        }
    }

    private void OnPlayerConnected()
    {
        connected = true;
        // Other services are notified each time a connection completes, not only the first time.
        INTRASERVICE.GameCenter_Update();

        Debug.Log("* * * (Game Center) Player Connected");
    }
    private void OnPlayerDisconnected()
    {
        // After a disconnect, set calls keep writing locally but skip the remote step.
        connected = false;

        Debug.Log("* * * (Game Center) Player Disconnected");
    }
}
