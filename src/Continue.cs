/*
 * Runs the continue offer after a loss. On the first frame of the Continue state it keeps the
 * offer open if a rewarded video is ready and none was offered since the last MountLevel;
 * otherwise it sends the game to UnmountLevel. A countdown, refilled from continueTime at each
 * Start, also ends the offer. Watching a video moves the game to EnterContinue. The advertise
 * callback then either resumes the level through Level.ContinueGame or unmounts it.
 */
using UnityEngine;
using UnityEngine.UI;
using CTE;

public class Continue : MonoBehaviour
{
    private bool continued = false;

    [SerializeField]
    protected float continueTime;

    protected float currentContinueTime;

	public Text Counter;

    void Start()
    {
		INTRASERVICE.DelegateAdvertise += new INTRASERVICE.MultiDelegateAdvertise(this.OnVideoCompleted);
    }

    private bool firstUpdate = true;
	private void Update()
	{
		switch (Service<Game>.Instance.State)
		{
		    case GameState.Continue:
				if (this.firstUpdate)
				{
					this.firstUpdate = false;
					// continued is cleared only at MountLevel. After one offer has been shown, any
					// later Continue state in the same run goes straight to UnmountLevel.
					if (INTRASERVICE.AdsVideo_IsReady() && !this.continued)
					{
						this.continued = true;
					}
					else
					{
						Service<Game>.Instance.State = GameState.UnmountLevel;
					}
				}
		        // The countdown is refilled only in Start, so a second Continue in the same run
		        // does not get a fresh countdown.
		        this.currentContinueTime -= Time.deltaTime;
				if (this.currentContinueTime <= 0f)
				{
		            Service<Game>.Instance.State = GameState.UnmountLevel;
				}
		        break;
            case GameState.MountLevel:
                this.continued = false;
                break;
            case GameState.PostContinue:
				this.firstUpdate = true;
				break;
            case GameState.Start:
				this.firstUpdate = true;
                this.currentContinueTime = this.continueTime;
                break;
		}
		// Rounds up, so 2.3 s left shows 3, and the display reads 0 only once time has run out.
		Counter.text = Mathf.CeilToInt(currentContinueTime).ToString();
	}
	public void OnPlayVideoClick()
	{
		Service<Buttons>.Instance.Pressed();
		INTRASERVICE.AdsVideo_Play(0);
        Service<Game>.Instance.State = GameState.EnterContinue;
	}

    private void OnVideoCompleted(ADVERTISE_CODE code)
    {
        // Only the video asked for at the continue offer answers it; banners and other videos don't.
        if (Service<Game>.Instance.State != GameState.EnterContinue || code == ADVERTISE_CODE.BANNER_DISPLAY || code == ADVERTISE_CODE.BANNER_CLICK)
            return;
		Service<Buttons>.Instance.Pressed();
        // Only a completed reward restores the frog's step. Any other video result ends the run.
        if (code == ADVERTISE_CODE.VIDEO_REWARD_OK)
        {
            Service<Level>.Instance.ContinueGame();
            Service<Game>.Instance.State = GameState.PostContinue;
        }
        else
        {
            Service<Game>.Instance.State = GameState.UnmountLevel;
        }
    }
    public void OnContinueClick()
    {
        Service<Game>.Instance.State = GameState.Playing;
    }
}
