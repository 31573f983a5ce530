/*
 * Handlers for the menu buttons. Play reports a new play, sets the game to Start (which Level
 * turns into a fresh run) and clicks. Ranking opens the leaderboard. Pressed plays the click sound
 * and is also called from other scripts.
 */
using UnityEngine;

public class Buttons : Service<Buttons> 
{
	#region API methods
	public void Play()
	{   
		GameObject obj = GameObject.Find("#SINGLETON");
	    if (obj)
	    {
	        obj.SendMessage("SendReport_Play", string.Empty);
	    }
	    INTRASERVICE.Ajax_NewPlay();
        Service<Game>.Instance.State = GameState.Start;
		Debug.Log("Play");
		this.Pressed ();
	}
	public void Ranking()
	{
        INTRASERVICE.GameCenter_LeaderboardShow();
		Debug.Log("Ranking");
		this.Pressed ();
	}
	public void Pressed()
	{
		this.audio.Play ();
	}
    #endregion
}
