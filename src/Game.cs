/*
 * Holds the shared game state, score, highscore and step difficulty that the other scripts read
 * and write. Start enters Intro, clears the score and keeps the screen from sleeping. Update acts
 * on the current state each frame: in Start it reloads the highscore and clears the score, and it
 * sends End straight back to Intro.
 */
using UnityEngine;

public class Game : Service<Game>
{
	#region User interface
	[EnumFlags]
	public GameState State;
	public int Score;
	[HideInInspector]
	public int Highscore;
    public int Chance;
    public bool IsInvencible;
	#endregion
	#region Monobehaviour methods / events
	private void Start()
	{
		this.State = GameState.Intro;
		this.reset ();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	private void Update()
	{
		if (Application.isEditor && Input.GetKeyDown (KeyCode.Space))
		{
			// Editor-only debug: each Space press doubles the flag value to step to the next
			// state, wrapping after End.
			this.State = (GameState)( (int)this.State * 2 );
			if(this.State > GameState.End)
			{
				this.State = GameState.Intro;
			}
		}
		switch (this.State)
		{
		    case GameState.Start:
				this.Highscore = PlayerPrefs.GetInt("HighScore");
				this.reset();
				INTRASERVICE.Everyplay_Start();
		        break;
		    case GameState.MountLevel:
                testChance();
		        break;
		    case GameState.Playing:
                testChance();
		        break;
			case GameState.Continue:
		        break;
			case GameState.End:
				this.State = GameState.Intro;
		        break;
		}
	}
    /// <summary>
    /// Chance falls as the level advances: 10 below step 3, 9 below 8 and 8 below 15. From step 15
    /// on it keeps its last value; step 10, for example, gives 8. Level copies the value into each
    /// new step.
    /// </summary>
    private void testChance()
    {
        if(Service<Level>.Instance.StepCurrentIndex < 3)
        {
            this.Chance = 10;
        }
        else if (Service<Level>.Instance.StepCurrentIndex < 8)
        {
            this.Chance = 9;
        }
        else if (Service<Level>.Instance.StepCurrentIndex < 15)
        {
            this.Chance = 8;
        }
    }
    #endregion
    #region Methods
    private void reset()
	{
		this.Score = 0;
		Service<ScoreManager>.Instance.ResetCurrentScore();
	}
    #endregion
}
