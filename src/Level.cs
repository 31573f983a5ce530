/*
 * Builds and runs the rotating steps the frog hops across. Starting a game resets the counters and
 * enters MountLevel, which adds one step every TimeToMountStep until five exist, then moves to
 * Tutorial the first time and Playing after that. In Playing a new step is pushed every StepTime.
 * Jump, called by Player at the end of each hop, moves the frog one step toward the newest and
 * then either scores or ends the run. New steps get Order 0 and older ones higher Orders.
 * frogIndex counts the frog's step back from the end of Steps, and End, ContinueGame and
 * UnmountLevel all work from these two values.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level : Service<Level>
{
	#region User interface
	/// <summary>
	/// Speed factors between StepSpeedMin and StepSpeedMax, taken in turn by speedIndex. The count
	/// is ten, an even number, so the sign alternation below carries on unbroken across the wrap.
	/// </summary>
	[HideInInspector]
    public float[] StepSpeeds = new float[]{
		+0.10f, +0.80f, +0.30f, +1.00f, +0.70f, +0.40f, +0.90f, +0.20f, +0.80f, +0.50f
    };
    [HideInInspector]
    public float[] StepScales = new float[]{1.2f, 0.87f, 0.62f, 0.43f, 0.29f};
	public GameObject StepPrefab;
    [ReadOnly]
	public List<Step> Steps;
	public Color StepMin;
	public Color StepMax;
	public float StepSpeedMin = 120f;
	public float StepSpeedMax = 120f;
	public float TimeToMountStep = 0.2f;
	public float StepTime = 1.2f;
    public Color Last;
	[HideInInspector]
	public float StepTimer;
    [ReadOnly]
	public int StepCurrentIndex;
	#endregion
	#region Properties
	private float timer;
	/// <summary>
	/// Order given to the next step while mounting; it counts down from 4 to 0.
	/// </summary>
	private int creationStep;
	private int speedIndex;
    [SerializeField,ReadOnly]
	private int frogIndex;
    private bool isPassedTutorial = false;
	#endregion
	#region Monobehaviour methods / events
	private void Update()
	{
		switch (Service<Game>.Instance.State)
		{
		    case GameState.Intro:
                if(this.creationStep != 4)
				{
                    this.creationStep = 4;
				}
		        break;
		    case GameState.Start:
				// Clears the counters and moves on in the same frame, so Start lasts for one Level
				// update.
				this.StepCurrentIndex = 0;
                this.StepTimer = 0;
				this.speedIndex = 0;
		        Service<Game>.Instance.State = GameState.MountLevel;
		        break;
		    case GameState.MountLevel:
		        this.timer += Time.deltaTime;
				if(this.timer > this.TimeToMountStep)
				{
                    this.timer -= this.TimeToMountStep;

                    this.StepCurrentIndex++;
					// Steps are created oldest first with Orders 4 to 0 and appended, so the list
					// ends with the newest step.
					Step newStep = this.gameObject.InstantiateInside<Step>(this.StepPrefab, false);
					newStep.Order = this.creationStep;
                    newStep.Chance = Service<Game>.Instance.Chance;
					// Example: StepSpeedMin 60, StepSpeedMax 180 and factor 0.30 give 96. With the
					// default 120/120, every step turns at 120.
					newStep.Speed = this.StepSpeedMin + this.StepSpeeds[this.speedIndex]*(this.StepSpeedMax - this.StepSpeedMin);
					newStep.StepIndex = this.StepCurrentIndex;
					this.speedIndex ++;

					// The third step built (Order 2, StepIndex 3) carries the frog. In a five-step
					// list that step is index 2 from the end.
					if(this.creationStep == 2)
					{
						Service<Player>.Instance.Step = newStep;
						this.frogIndex = 2;
					}

                    // The frog starts on StepIndex 3 and each scoring jump moves it one index, so
                    // StepIndex Highscore+3 is the step that ties the record. For example, a
                    // highscore of 7 marks step 10 with Last.
                    if(this.StepCurrentIndex-3 == Service<Game>.Instance.Highscore)
                    {
                        newStep.Color = Last;
                    }
                    else
                    {
                        newStep.Color = Color.Lerp(this.StepMin, this.StepMax, RandomHelper.Y.Range(0f,1f));
					}
                    // Negates every step whose speedIndex after the increment is even, so
                    // neighbouring steps turn in opposite directions.
                    if (this.speedIndex%2 == 0)
                    {
                        newStep.Speed *= -1; 
                    }
					this.Steps.Add(newStep);

					this.creationStep --;
					if(this.speedIndex >= this.StepSpeeds.Length)
					{
						this.speedIndex = 0;
					}
					if(this.creationStep < 0)
					{
                        // The tutorial is shown only on the first mount; the flag is never
                        // cleared.
                        if(!isPassedTutorial)
                        {
                            isPassedTutorial = true;
                            Service<Game>.Instance.State = GameState.Tutorial;
                        }
                        else
                        {
						    Service<Game>.Instance.State = GameState.Playing;
                        }
						this.timer = 0f;
					}
				}
		        break;
		    case GameState.Playing:
                // Invincibility freezes the push timer, so no new steps pile up behind the frog.
                if(!Service<Game>.Instance.IsInvencible)
                {
                    this.StepTimer += Time.deltaTime;
                }
				if(this.StepTimer > this.StepTime)
				{
                    this.StepTimer -= this.StepTime;
                    this.createStep();
				}
				this.creationStep = this.Steps.Count - 1;
		        break;
		    case GameState.UnmountLevel:
		        this.timer += Time.deltaTime;
				if(this.timer > this.TimeToMountStep)
				{
                    this.timer -= this.TimeToMountStep;
					// Each TimeToMountStep, the first step in list order whose Order is below 5 is
					// set to Order 5. Once no such step is left, the level ends.
					int i = 0;
					while(i < this.Steps.Count && this.Steps[i].Order >= 5) i++;
					if(i < this.Steps.Count)
					{
						this.Steps[i].Order = 5;
					}
					else
					{
						this.timer = 0f;
						Service<Game>.Instance.State = GameState.End;
					}
				}
		        break;
		}
	}
	#endregion
	#region Methods
	/// <summary>
	/// Called when a hop finishes. The frog moves one step toward the newest. If that brings
	/// frogIndex below 2, createStep adds a step and raises frogIndex back to 2.
	/// </summary>
	public void Jump()
	{
		this.frogIndex --;
		if(this.frogIndex < 2)
		{
			this.createStep();
		}
		Service<Player>.Instance.Step = this.Steps[this.Steps.Count-1 - this.frogIndex];
		// Takes the frog's angle relative to its new step, wrapped to 0–360 and split into eight
		// 45° sectors, so Parts needs at least eight entries. Example: a frog at 100° on a step at
		// 350° gives -250+360=110, which is sector 2. Landing on an active part scores; an
		// inactive part ends the run unless the frog is invincible.
		float relativeAngle = Service<Player>.Instance.transform.localRotation.eulerAngles.z - Service<Player>.Instance.Step.transform.localRotation.eulerAngles.z;
		if(relativeAngle < 0f)
		{
            relativeAngle += 360f;
		}
		int index = (int)(relativeAngle / 45f);
        if(Service<Player>.Instance.Step.Parts[index].gameObject.activeSelf)
		{
            Service<Game>.Instance.Score++;
            Service<ScoreManager>.Instance.AddScore(1);
		}
        else if (!Service<Game>.Instance.IsInvencible)
        {
			this.End();
		}
	}

    /// <summary>
    /// Detaches and kills the frog, saves the highscore, stops recording, queues a screen capture
    /// and enters GameOver. The score is read into a local before the capture starts, so the later
    /// callback records the value at the moment of death.
    /// </summary>
    public void End()
    {
        Service<Player>.Instance.Step = null;
        Service<Player>.Instance.Die();
        Service<ScoreManager>.Instance.SaveHighscore();
        INTRASERVICE.Everyplay_Stop();
        int score = Service<Game>.Instance.Score;
        // Keeps a snapshot of the screen with the run's score for the photo cards of the game over.
        StartCoroutine(UnityHelper.ReadScreen(texture => Service<Database>.Instance.Photos.Add(new PhotoData { Score = score, Texture = texture })));
        Service<Game>.Instance.State = GameState.GameOver;
    }
	/// <summary>
	/// Makes every step one Order older and appends a new Order 0 step. It also moves frogIndex one
	/// further from the end; past 4 the frog has been left behind and the run ends. StepTimer is
	/// cleared here, so a jump also restarts the push countdown.
	/// </summary>
	private void createStep()
	{
		for(int i = 0; i < this.Steps.Count; i++)
		{
            this.Steps[i].Order++;
		}
        this.StepCurrentIndex++;
        Step newStep = this.gameObject.InstantiateInside<Step>(this.StepPrefab, false);
        newStep.Order = 0;
        newStep.Chance = Service<Game>.Instance.Chance;
        newStep.Speed = this.StepSpeedMin + this.StepSpeeds[this.speedIndex] * (this.StepSpeedMax - this.StepSpeedMin);
        newStep.StepIndex = this.StepCurrentIndex;

        if (this.StepCurrentIndex-3 == Service<Game>.Instance.Highscore)
        {
            newStep.Color = Last;
        }
        else
        {
            newStep.Color = Color.Lerp(this.StepMin, this.StepMax, RandomHelper.Y.Range(0f, 1f));
		}

        speedIndex++;
        this.Steps.Add(newStep);
        this.StepTimer = 0;
		this.frogIndex ++;
        if (this.speedIndex % 2 == 0)
        {
            newStep.Speed *= -1;
        }

        if (this.speedIndex >= this.StepSpeeds.Length)
        {
            speedIndex = 0;
        }
		if(this.frogIndex > 4)
		{
			this.End();
		}
	}
    /// <summary>
    /// Undoes the steps that piled up since the frog's last landing. When frogIndex is above 2, dif
    /// = frogIndex-2 steps are removed from the end and the rest drop dif in Order. Then dif new
    /// steps are inserted at the front with Orders 5-dif to 4, drawn first and starting at Scale
    /// 0.1. Example: frogIndex 4 gives dif 2, removes two steps, and inserts steps with Orders 3
    /// and 4.
    /// </summary>
    public void ContinueGame()
    {
		if(this.frogIndex > 2)
		{
			int dif = this.frogIndex - 2;
            this.frogIndex = 2;
			// The -4 here and the +4 after the loop cancel, so StepCurrentIndex drops by dif
			// overall. Inside the loop, each new step's StepIndex and its Last-colour test use the
			// count lowered by 4.
			this.StepCurrentIndex -= 4;

			for (int i = 4; i > 4 - dif; i--)
			{
				Destroy(this.Steps[i].gameObject);
				this.Steps.RemoveAt(this.Steps.Count-1);
			}
			foreach(Step step in this.Steps)
			{
				step.Order -= dif;
			}
			for(int i = 5 - dif; i < 5; i++)
			{
                this.StepCurrentIndex--;
				Step newStep = this.gameObject.InstantiateInside<Step>(this.StepPrefab, false);
                newStep.Order = i;
                newStep.Chance = Service<Game>.Instance.Chance;
                newStep.Speed = this.StepSpeedMin + this.StepSpeeds[this.speedIndex] * (this.StepSpeedMax - this.StepSpeedMin);
                newStep.StepIndex = this.StepCurrentIndex;
				newStep.transform.SetAsFirstSibling();
				newStep.Scale = 0.1f;
				if (this.StepCurrentIndex-3 == Service<Game>.Instance.Highscore)
				{
                    newStep.Color = Last;
                }
                else
                {
                    newStep.Color = Color.Lerp(this.StepMin, this.StepMax, RandomHelper.Y.Range(0f, 1f));
				}

            	// speedIndex walks backwards here. In C#, -1 % 2 is -1, so at -1 the step is not
            	// negated before speedIndex wraps to the last entry.
            	this.speedIndex--;
            	this.Steps.Insert(0, newStep);
            	this.StepTimer = 0;

            	if (this.speedIndex % 2 == 0)
            	{
            	    newStep.Speed *= -1;
            	}
            	if (this.speedIndex < 0)
            	{
            	    speedIndex = this.StepSpeeds.Length - 1;
            	}
			}
			this.StepCurrentIndex += 4;
		}
		// Indexes from the front of the list. With five steps in the list, this is the same step
		// as frogIndex 2 counted from the end.
		Service<Player>.Instance.Step = this.Steps[this.frogIndex];
		Service<Player>.Instance.Step.IsContinued = true;
		Service<Player>.Instance.transform.SetAsLastSibling();

    }
	#endregion
}
