/*
 * Moves and animates the frog. While it stands on a Step it copies that step's rotation speed and
 * scale each frame. A click in Playing, Tutorial or PostContinue starts a hop: Step is cleared,
 * the frog grows to 1.3× over JumpTime, and then Level.Jump picks the landing step or ends the
 * run. In menu states the frog is hidden and reset. In other states with no step it spins down and
 * shrinks. While in play, a shadow is offset at right angles to its rotation.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : Service<Player> 
{
	#region User interface
	[HideInInspector]
	public Step Step;
	public GameObject Container;
	public Image Shadow;
    public FrogState State;
    public float ShadowDistance = 4f;
    public float JumpTime = 0.2f;
	#endregion
	#region Properties
	private AudioSource[] audios;
	private Vector3 scale;
	private Vector3 scaleToJump;
	private Vector3 shadowPosition;
	private float speed;
    private float timerJumping;
    private float timerToJump;
	#endregion
	#region Monobehaviour methods / events
	private void Start () 
	{
		this.audios = this.GetComponents<AudioSource>();
	}
	private void Update () 
	{
		switch (Service<Game>.Instance.State)
		{
		    case GameState.Intro:
		    case GameState.Start:
		    case GameState.End:
				if(this.Container.activeSelf)
                {
					this.Container.SetActive(false);
				}
				this.State = FrogState.Idle;
                this.speed = 0;
                this.scale = Vector3.one;
                this.transform.localRotation = Quaternion.identity;
                this.transform.SetAsLastSibling();
		        break;
		    case GameState.Playing:
		    case GameState.PostContinue:
			case GameState.Tutorial:
				if(this.State == FrogState.Idle)
				{
                    // Counts idle time between hops; this sets the size of the screen kick on the
                    // next click.
                    this.timerToJump += Time.deltaTime;
					if(Input.GetMouseButtonDown(0))
					{
		                this.State = FrogState.Jumping;
						this.scaleToJump = this.scale;
						this.audios[0].pitch = Random.Range(0.8f, 1.2f);
                        this.audios[0].Play();

                        // The kick grows with the wait: StepTime 1.2, Safe 0.025 and a 2 s wait
                        // give 0.06. Short waits fall below Safe, and the Offset setter raises
                        // them to 0.025.
                        Service<PostProductionPerturbator>.Instance.Offset = Service<Level>.Instance.StepTime * Service<PostProductionPerturbator>.Instance.Safe * this.timerToJump;
                        this.timerToJump = 0f;
                    }
	            }
				if(this.State == FrogState.Jumping)
				{
					if(this.timerJumping < this.JumpTime)
					{
	                    this.timerJumping += Time.deltaTime;
						// Grows linearly from scaleToJump to 1.3× that value. At timerJumping =
						// JumpTime the factor is exactly 1.3.
						this.scale = this.scaleToJump + (this.scaleToJump*1.3f - this.scaleToJump)*this.timerJumping/this.JumpTime;
						if(this.Step != null)
						{
                            // Dropping the step stops the per-frame copy below, so during the hop
                            // the frog keeps its last speed and turns freely.
                            this.Step = null;
						}
					}
					else
					{
	                    // Runs on the frame after the timer reaches JumpTime. Jump assigns the new
	                    // Step or ends the run, and either way the frog returns to Idle.
	                    this.timerJumping = 0f;
						Service<Level>.Instance.Jump();
		                this.State = FrogState.Idle;
					}
				}
		        break;
		    default:
		        this.speed -= this.speed * Time.deltaTime * 3;
                this.scale *= 1f - Time.deltaTime;
		        break;
		}

        if (this.Step != null)
        {
			if (this.Container.activeSelf == false)
			{
				this.Container.SetActive(true);
            }
            // Step.Speed is in degrees per second. Multiplied by deltaTime it becomes this frame's
            // rotation, which keeps the frog turning with its step.
            this.speed = this.Step.Speed * Time.deltaTime;
			this.scale = Step.transform.localScale;
        }

        this.transform.Rotate(Vector3.forward, this.speed);
		this.transform.localScale = this.scale;
        float angle = this.transform.localRotation.eulerAngles.z;

		if(Service<Game>.Instance.State == GameState.Playing || 
			Service<Game>.Instance.State == GameState.Tutorial ||
			Service<Game>.Instance.State == GameState.PostContinue)
		{
			if(!this.Shadow.gameObject.activeSelf)
			{
				this.Shadow.gameObject.SetActive(true);
			}
			// The shadow sits 90° ahead of the frog's own angle, at double distance during a hop.
			// For example, at angle 0 it sits at (ShadowDistance, 0).
			float distance = this.State == FrogState.Jumping ? this.ShadowDistance*2 : this.ShadowDistance;
			float shadowAngle = (angle + 90f) * Mathf.Deg2Rad;
			this.shadowPosition.x = Mathf.Sin(shadowAngle) * distance;
			this.shadowPosition.y = Mathf.Cos(shadowAngle) * distance;
			this.Shadow.transform.localPosition = this.shadowPosition;
		}
		else
		{
			this.Shadow.gameObject.SetActive(false);
		}
	}
	#endregion
	#region Methods
	public void Die()
	{
		this.audios[1].Play();
		this.audios[1].pitch = Random.Range(0.8f, 1.2f);
		// Moves the frog to the start of the sibling order, so the UI draws it beneath the steps.
		this.transform.SetAsFirstSibling();
	}
	#endregion
}
