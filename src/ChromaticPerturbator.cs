/*
 * Drives a ChromaticAberration effect by game state. Short random kicks set a target angle and an
 * offset. Each frame the angle eases toward its target, the offset shrinks, and the two become the
 * shader's (sin, cos) split vector. The timer field serves two roles: a countdown between idle
 * kicks, and a flag that arms one larger kick at game over.
 */
using UnityEngine;

[RequireComponent(typeof(ChromaticAberration))] 
public class ChromaticPerturbator: Service<ChromaticPerturbator>
{
	#region User interface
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
            // Writes through this setter never go below Safe. The kicks in Update assign the field
            // directly, so they can be smaller.
            this.offset = Mathf.Max(value, this.Safe);
		}
	}
	#endregion
	#region Properties
	protected ChromaticAberration shader;
	protected float angleTarget;
	protected float angle;
	protected float offset;
	protected float timer;
	#endregion
	#region Monobehaviour methods / events
	private void Awake()
	{
		this.shader = this.GetComponent<ChromaticAberration>();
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
                // Only arms the flag. While playing there are no idle kicks, and the offset decays
                // at the faster rate of 8.
                if(this.timer == 0f)
				{
                    this.timer = 1f;
				}
				break;
			case GameState.GameOver:
                // Fires once per game over. Clearing the timer stops this branch from repeating,
                // and its kick of 1–2×Safe is larger than the idle ones.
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
				// Idle states wait a random 0.5–2 s, give a small kick of 0.4–0.7×Safe, then start
				// a new wait.
				if(this.timer == 0f)
				{
                    this.timer = RandomHelper.Y.Range(0.5f, 2f);
				}
                this.timer -= Time.deltaTime;
				if(this.timer <= 0f)
				{
                    this.timer = 0f;
                    this.angleTarget = RandomHelper.Y.Range(-Mathf.PI * 0.4f, -Mathf.PI * 0.6f);
                    this.offset = RandomHelper.Y.Range(0.4f, 0.7f)*Safe;
				}
                speedAngle = 5;
                speedOffset = 2;
		        break;
		}
        this.angle += (this.angleTarget - this.angle) * Time.deltaTime * speedAngle;
		// Each frame removes deltaTime×speed of the offset. At 60 fps, speed 2 removes about 3.3%
		// per frame and speed 8 about 13%.
		this.offset -= this.offset*Time.deltaTime * speedOffset;
        // At angle -π/2 the vector is (-offset, 0), a purely horizontal split. The target range
        // keeps the angle near that value.
        this.shader.ChromaticAberation = new Vector2(Mathf.Sin(this.angle)*this.offset, Mathf.Cos(this.angle)*this.offset);
    }
    #endregion
}
