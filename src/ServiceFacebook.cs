/*
 * Drives the Facebook login and collects the player's profile, friends, scores and picture links.
 * Initialize starts the SDK, and Login retries every second until the SDK is initialized. A
 * successful login then runs a fixed chain of Graph API calls, each started from the previous
 * call's callback: user info with friends, the user's picture, the app's scores, and then one
 * friend picture at a time. Results are kept in loggedUser and userFriends and handed to
 * ScoreManager, and the OnConnectionFinished or OnConnectionCancelled action reports the outcome.
 */
using UnityEngine;
using Facebook;
using System.Collections.Generic;

public class ServiceFacebook : Service<ServiceFacebook> 
{
	public CTE.FACEBOOK_USER loggedUser;
	[SerializeField] protected Vector2 pictureSize;

	[System.Serializable]
	public struct FacebookUser
	{
		public string ID;
		public string FullName;
		public string PictureURL;
		public int Score;
		public bool IsValid { get { return !string.IsNullOrEmpty(ID); } }
	}

	private static bool isReady = false;
	public bool isLogged {get; protected set;}
	public bool refusedLoginForever {get; protected set;}

	private CTE.FACEBOOK_USER[] userFriends;

	
	private bool hasPublishPermissions;

	/// <summary>
	/// This is the position in userFriends of the friend whose picture request is in flight.
	/// Requests run one at a time, so this index ties each reply to its friend.
	/// </summary>
	private int friendPictureLoadIndex;

	public System.Action OnConnectionFinished;
	public System.Action OnConnectionCancelled;
	
	private void Awake()
	{
		isLogged = false;
		// This is read once at wake-up; a stored 1 under FacebookRefused means the player refused
		// login, and a missing key counts as not refused.
		refusedLoginForever = PlayerPrefs.GetInt("FacebookRefused", 0) == 1;

	}

	public bool IsLogged()
	{
		return (isLogged);
	}

	public void Initialize()
	{
	    Debug.Log("initialize");
		// When the SDK is already initialized, only the app activation is repeated.
		if (!FB.IsInitialized)
		{
			Debug.Log ("* * * (Facebook) Init trying ...");
			FB.Init(OnInitComplete, OnHideUnity);
		}
		else
		{
			ActivateApp();
		}
	}

	public void Login()
	{
		if (FB.IsInitialized)
		{
			FB.Login ("user_friends,publish_actions", OnLoginResult);
		}
		else
		{
			// Invoke by method name calls Login again after one second, so this keeps polling
			// until the SDK reports it is initialized.
			Invoke("Login", 1f);

		}
	}

	public void Logout()
	{
		if (FB.IsInitialized)
		{
			FB.Logout();
		}
	}

	public bool IsReady()
	{
		return (isReady);
	}

	public bool RefusedLoginForever()
	{
		return(refusedLoginForever);
	}

	public CTE.FACEBOOK_USER GetUserStruct()
	{
		return (loggedUser);
	}

	public void SaveScore(int score)
	{
		// When not logged in, both the local score and the server post are skipped. The post
		// passes no callback, so its result is never checked.
		if (FB.IsInitialized && FB.IsLoggedIn)
		{
			loggedUser.Score = score;
			FB.API("me/scores?score=" + score, HttpMethod.POST, null);
		}
	}

	/// <summary>
	/// FB.Init calls this when it finishes. On failure, readiness is cleared and the connection is
	/// reported as cancelled.
	/// </summary>
	private void OnInitComplete()
	{
		if(FB.IsInitialized)
		{
			isReady = true;
			Debug.Log ("* * * (Facebook) Init Complete");
			ActivateApp();
		}
		else
		{
			isReady = false;
			Debug.LogError ("# # # (Facebook) Init ERROR");
			if (OnConnectionCancelled != null)
			{
			    Debug.Log("<<< (Facebook) enviando SERVICE 'Cancelled'");
			    OnConnectionCancelled();
			}

		}
	}

	private void OnHideUnity(bool isUnityShown)
	{
	}

	private void ActivateApp()
	{
		Debug.Log ("* * * (Facebook) ActivateApp");
		FB.ActivateApp();
	}
	
	void OnLoginResult(FBResult result)
    {
		Debug.Log ("* * * (Facebook) Init trying ...");
		// Login counts as successful only if the SDK reports being logged in afterwards, whatever
		// the result object holds.
		if (FB.IsLoggedIn)
		{
			GetUserInfo();
		}
		else if (OnConnectionCancelled != null)
		{
		    Debug.Log("<<< (Facebook) enviando SERVICE 'Cancelled'");
		    OnConnectionCancelled();
		}	
	}

	void GetUserInfo()
	{
		Debug.Log ("* * * (Facebook) Get User Info");
		FB.API("me?fields=id,name,friends{id,name}", HttpMethod.GET, OnGetUserInfoResult);
	}

    void OnGetUserInfoResult(FBResult result)
	{
                    Debug.Log("* * * (Facebook) get user info result 1: '" + result.Text + "'");
		// An empty reply skips parsing but still continues the chain with the picture request
		// below.
		if (!string.IsNullOrEmpty(result.Text))
		{
		    var resultDictionary = (Dictionary<string, object>)MiniJSONV.Json.Deserialize(result.Text);
                    Debug.Log("* * * (Facebook) get user info result 2");
		    loggedUser = new CTE.FACEBOOK_USER();
                    Debug.Log("* * * (Facebook) get user info result 3");
		    loggedUser.ID = resultDictionary["id"].ToString();
                    Debug.Log("* * * (Facebook) get user info result 4");
		    loggedUser.FullName = resultDictionary["name"].ToString();
                    Debug.Log("* * * (Facebook) get user info result 5: " + loggedUser.ID + " " + loggedUser.FullName);

		    // The id is forwarded to the server only when it is longer than three characters.
		    if (loggedUser.ID.Length > 3)
		    {
		        INTRASERVICE.Ajax_FacebookIdReceived(loggedUser.ID);
		    }

            // Friend parsing sits in its own try block, so a malformed friend list is logged and
            // the chain still goes on to the picture request.
            try
            {
                Debug.Log("* * * (Facebook) get user info result 6");
                Dictionary<string, object> friendsObj = null;
                List<object> friendData = null;
                // tengo realmente amigos
                if (resultDictionary.ContainsKey("friends"))
                {
                    Debug.Log("* * * (Facebook) get user info result 6A");
                    friendsObj = (Dictionary<string, object>) resultDictionary["friends"];
                    Debug.Log("* * * (Facebook) get user info result 6B");
                    if (friendsObj.ContainsKey("data"))
                    {
                        Debug.Log("* * * (Facebook) get user info result 7B");
                        friendData = (List<object>) friendsObj["data"];
                        Debug.Log("* * * (Facebook) get user info result 7C");
                    }
                    else
                    {
                        Debug.LogError("# # # (Facebook) OnGetUserInfoResult 'friendsObj' do not contains 'data' key");

                    }
                }
                else
                {
                    Debug.LogError("# # # (Facebook) OnGetUserInfoResult 'resultDictionary' do not contains 'friends' key");


                }
                Debug.Log("* * * (Facebook) get user info result 7a");
                if (friendData != null)
                {
                    Debug.Log("* * * (Facebook) get user info result 7b");
                    // The array is sized to the friend list before it is filled, so each entry's
                    // Score and PictureURL keep their defaults until later replies set them.
                    userFriends = new CTE.FACEBOOK_USER[friendData.Count];
                    for (int i = 0; i < friendData.Count; i++)
                    {
                        Debug.Log("* * * (Facebook) get user info result 7c");
                        Dictionary<string, object> friendEntry = (Dictionary<string, object>) friendData[i];
                        Debug.Log("* * * (Facebook) get user info result 7d");
                        userFriends[i].ID = friendEntry["id"].ToString();
                        userFriends[i].FullName = friendEntry["name"].ToString();
                        Debug.Log("* * * (Facebook) get user info result 7e");
                        
                        Debug.Log("* * * (Facebook) get user info result 9: " + userFriends[i].ID + " " + userFriends[i].FullName);
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError("# # # (Facebook) OnGetUserInfoResult 4 CATCH ERROR: " + e);

            }
        }
	
		// Get logged user's picture
		FB.API( "me/picture?redirect=false", HttpMethod.GET, OnPictureLoaded);
        Debug.Log("* * * (Facebook) get user info result 10");
	}

    void OnPictureLoaded(FBResult result)
	{
		Debug.Log(result.Text);

		if (!string.IsNullOrEmpty(result.Text))
		{
			var resultDictionary = (Dictionary<string, object>)MiniJSONV.Json.Deserialize(result.Text);				
			var pictureData = (Dictionary<string, object>)resultDictionary["data"];
			// A silhouette means there is no real picture, so PictureURL keeps its earlier value.
			if(!((bool)pictureData["is_silhouette"]))
			{
				loggedUser.PictureURL = pictureData["url"].ToString();
				Debug.Log("|||| LOGGED USER PICTURE URL |||| " + loggedUser.PictureURL);
			}
		}

		// Get faceboook user score
		FB.API(FB.AppId + "/scores", HttpMethod.GET, OnScoresLoaded);
	}

	/// <summary>
	/// Matches each score entry to a friend by id, or failing that to the logged user. It then
	/// sorts the friends by score, starts loading their pictures and marks the user as logged in.
	/// </summary>
	void OnScoresLoaded(FBResult result)
	{
        try
        {

		if (!string.IsNullOrEmpty(result.Text))
		{
			var resultDictionary = (Dictionary<string, object>)MiniJSONV.Json.Deserialize(result.Text);
				
			Debug.Log("scores loaded");
			var scoresList = (List<object>)resultDictionary["data"];
			Debug.Log("* * * (Facebook) on scores loaded 1: '" + result.Text + "'");
			for (int i = 0; i < scoresList.Count; i++)
			{
                Debug.Log("* * * (Facebook) Loop A i=" + i);

				var scoreEntry = (Dictionary<string, object>)scoresList[i];
					
				// Entries are examined only when a friend list exists, so without one the user's
				// own score is not read either.
				if(scoreEntry.ContainsKey("user") && userFriends != null)
				{
					var user = (Dictionary<string, object>)scoreEntry["user"];
					var userId = user["id"].ToString();
					bool isFriend = false;

					for (int j = 0; j < userFriends.Length; j++)
					{
                        Debug.Log("* * * (Facebook) Loop A1");

						if(userId == userFriends[j].ID)
						{
                            Debug.Log("* * * (Facebook) Loop A2");

							int score;
							// A friend score that fails to parse leaves that friend at 0.
							int.TryParse(scoreEntry["score"].ToString(), out score);

							userFriends[j].Score = score;

							isFriend = true;
							break;
						}
					}
					Debug.Log("* * * (Facebook) Loop B");

					if(isFriend == false && userId == loggedUser.ID)
					{
                        Debug.Log("* * * (Facebook) Loop B1");

						// The user's own score uses int.Parse, so a bad value throws to the catch
						// below, and the remaining entries are not read.
						loggedUser.Score = int.Parse(scoreEntry["score"].ToString());

                        ScoreManager.Instance.OnHighscoreLoaded(loggedUser.Score);
					}
				}
				Debug.Log("* * * (Facebook) Loop B3");
			}
		}
        }
        catch (System.Exception e)
        {
            Debug.LogError("# # # (Facebook) OnScoresLoaded 1 CATCH ERROR: " + e);
        }
        Debug.Log("* * * (Facebook) Loop E1");

        if(userFriends != null)
		{
			// Negating CompareTo sorts the highest score first; for example, scores 10, 40, 25
			// become 40, 25, 10.
			System.Array.Sort(userFriends, 
			                  delegate(CTE.FACEBOOK_USER friend1, CTE.FACEBOOK_USER friend2)
			                  { Debug.Log("* * * (Facebook) Loop E");
                            return (-friend1.Score.CompareTo(friend2.Score));}
			                  );
		    Debug.Log("* * * (Facebook) Loop E3");
		    ScoreManager.Instance.OnFriendsLoaded(userFriends);
			
		    // Picture loading starts at the top-ranked friend after sorting, so the indices match
		    // the order ScoreManager received.
		    friendPictureLoadIndex = 0;
		    if (userFriends.Length > 0)
		    {
		        FB.API(userFriends[friendPictureLoadIndex].ID + "/picture?redirect=false", HttpMethod.GET, OnFriendPictureLoaded);
		    }
	    }
        Debug.Log("* * * (Facebook) Loop F");

	    // Login is marked complete here, after the scores, even if the score reply failed to
	    // parse, and before any friend picture arrives.
	    isLogged = true;
	    PlayerPrefs.SetInt("FacebookConnected", 1);

		if (OnConnectionFinished != null)
		{
		    Debug.Log("<<< (Facebook) enviando SERVICE 'Finisehd'");
		    OnConnectionFinished();
		}
        Debug.Log("* * * (Facebook) Loop H");
	}

	/// <summary>
	/// Each reply is stored for the friend at friendPictureLoadIndex, and ScoreManager receives the
	/// updated array again. The next request is sent only after this one returns, so pictures load
	/// in ranking order.
	/// </summary>
	void OnFriendPictureLoaded(FBResult result)
	{
		if (!string.IsNullOrEmpty(result.Text))
		{
			var resultDictionary = (Dictionary<string, object>)MiniJSONV.Json.Deserialize(result.Text);
			var pictureData = (Dictionary<string, object>)resultDictionary["data"];
			if((!(bool)pictureData["is_silhouette"]))
			{
				userFriends[friendPictureLoadIndex].PictureURL = pictureData["url"].ToString();
				Debug.Log("|||| FRIEND USER " + userFriends[friendPictureLoadIndex].FullName + " PICTURE URL |||| " + userFriends[friendPictureLoadIndex].PictureURL);
			}
			ScoreManager.Instance.OnFriendsLoaded(userFriends);
		}

		// The index advances even after an empty reply, so one missing picture does not stop the
		// rest from loading.
		friendPictureLoadIndex++;

		if(friendPictureLoadIndex < userFriends.Length)
		{
			FB.API(userFriends[friendPictureLoadIndex].ID + "/picture?redirect=false", HttpMethod.GET, OnFriendPictureLoaded);
		}
	}
}
