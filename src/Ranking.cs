/*
 * Shows the stored highscore, creating the HighScore preference as 0 if it is absent. When a level
 * unmounts with a higher score, it updates Game.Highscore, plays a sound, highlights, saves the
 * preference, refreshes the text, and posts to the leaderboard if that service is ready. Raising
 * Highscore makes the test false on later frames, so this runs once per record.
 */
using UnityEngine;

public class Ranking : UI
{
    public override void Start()
    {
		base.Start ();

		if(!PlayerPrefs.HasKey("HighScore"))
		{
			PlayerPrefs.SetInt("HighScore", 0);
		}

        this.text.text = PlayerPrefs.GetInt("HighScore").ToString();
    }
    public override void Update()
    {
		base.Update ();
		if (Service<Game>.Instance.State == GameState.UnmountLevel && Service<Game>.Instance.Score > Service<Game>.Instance.Highscore)
		{
			Service<Game>.Instance.Highscore = Service<Game>.Instance.Score;
			this.audio.Play();
			this.isHighlighting = true;
			PlayerPrefs.SetInt("HighScore", Service<Game>.Instance.Score);
			this.text.text = Service<Game>.Instance.Score.ToString();
			if (INTRASERVICE.GameCenter_IsReady())
			{
				INTRASERVICE.GameCenter_LeaderboardSet(KEY.GameCenter_Leaderboard_Itens.SCORE, Service<Game>.Instance.Score);
			}
		}
    }
}
