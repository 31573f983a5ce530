/*
 * Drives the PostProduction effect on PostProductionCamera with two independent random motions.
 * The first is a chromatic split: an angle eased toward a target and an offset that decays each
 * frame. It is kicked by idle timers, by one larger burst at game over, and by the frog's hops
 * through the Offset setter. The second is a vignette power, redrawn from the Powers range after
 * each random wait in Times and eased toward. PostProductionUI is only checked for presence here.
 */
using UnityEngine;

[RequireComponent(typeof(PostProduction))] 
public class PostProductionPerturbator : Service<PostProductionPerturbator>
{
	#region User interface
    public PostProduction PostProductionCamera;
    public PostProduction PostProductionUI;
    public Vector2 Times = new Vector2(0.2f, 1);
    public Vector2 Powers = new Vector2(3f, 3f);
    public float Safe = 0.025f;
	public float Angle
	{
		get
		{
			return this.angleTarget;
		}
		set
		{
			this.angleTarget = value;
		}
	}
	public float Offset
	{
		get
		{
            return this.offset;
		}
		set
		{
            // Clamps to at least Safe, so the hop kick from Player is never smaller than Safe. The
            // kicks in Update write the field directly.
            this.offset = Mathf.Max(value, this.Safe);
		}
	}
	#endregion
	#region Properties
	protected PostProduction shader;
	protected float angleTarget;
	protected float angle;
	protected float offset;
	protected float timer;
    protected float vignetteTimer;
    protected float power;
	#endregion
	#region Monobehaviour methods / events
	private void Awake()
	{
        if (this.PostProductionCamera == null)
        {
            Debug.LogError("PostProductionCamera was not found in GameObject.");
        }
        if (this.PostProductionUI == null)
        {
			Debug.LogError("PostProductionUI was not found in GameObject.");
        }
		// The effect driven below is the camera one only.
		this.shader = this.PostProductionCamera;
	}
	private void Update()
	{
        float speedAngle = 8f;
        float speedOffset = 8f;
        
		switch (Service<Game>.Instance.State)
		{
		    case GameState.MountLevel:
                this.angleTarget = RandomHelper.Y.Range(-Mathf.PI * 0.4f, -Mathf.PI * 0.6f);
                break;
            case GameState.Playing:
                // While playing, the timer is only set to 1 as a flag: no idle kicks occur, and
                // the hop kicks set the offset.
                if (this.timer == 0f)
                {
                    this.timer = 1f;
                }
                break;
            case GameState.GameOver:
                // One burst of 1–2×Safe per game over. Zeroing the timer stops it from repeating
                // until Playing arms it again.
                if (this.timer != 0f)
                {
                    this.timer = 0f;
                    this.angleTarget = RandomHelper.Y.Range(-Mathf.PI * 0.4f, -Mathf.PI * 0.6f);
                    this.offset = RandomHelper.Y.Range(1f, 2f) * Safe;
                }
                speedAngle = 5;
                speedOffset = 2;
                break;
            default:
                // Idle states wait a random 0.5–2 s between kicks of 0.4–0.7×Safe.
                if (this.timer == 0f)
                {
                    this.timer = RandomHelper.Y.Range(0.5f, 2f);
                }
                this.timer -= Time.deltaTime;
                if (this.timer <= 0f)
                {
                    this.timer = 0f;
                    this.angleTarget = RandomHelper.Y.Range(-Mathf.PI * 0.4f, -Mathf.PI * 0.6f);
                    this.offset = RandomHelper.Y.Range(0.4f, 0.7f) * Safe;
                }
                speedAngle = 5;
                speedOffset = 2;
                break;

		}
        this.angle += (this.angleTarget - this.angle) * Time.deltaTime * speedAngle;
        // The decay rate is 8 while playing or mounting and 2 elsewhere. At 60 fps, a rate of 8
        // removes about 13% per frame.
        this.offset -= this.offset * Time.deltaTime * speedOffset;
        this.shader.ChromaticAberation = new Vector2(Mathf.Sin(this.angle)*this.offset, Mathf.Cos(this.angle)*this.offset);
        // The vignette uses its own timer with the same rule: zero means no wait is running.
        if (this.vignetteTimer == 0f)
        {
            this.vignetteTimer = RandomHelper.X.Range(this.Times.x, this.Times.y);
        }
        this.vignetteTimer -= Time.deltaTime;
        if (this.vignetteTimer <= 0f)
        {
            this.vignetteTimer = 0f;
            this.power = RandomHelper.X.Range(this.Powers.x, this.Powers.y);
        }
        // Closes deltaTime×10 of the gap each frame, about 17% at 60 fps.
        this.shader.VignettePower += (this.power - this.shader.VignettePower) * Time.deltaTime * 10f;
	}
    #endregion
}
