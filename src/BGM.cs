/*
 * Cross-fades two background tracks by game state. Awake silences every AudioSource on the object
 * and Start plays them all. Each frame the first two volumes are eased toward per-state targets,
 * each through its own Smooth.
 */
using UnityEngine;

public class BGM : Service<BGM>
{
    public float TransitionTime = 3f;
    private AudioSource[] audios;
    private Smooth[] volumes;
    private void Awake()
    {
		this.audios = this.GetComponents<AudioSource>();
		this.volumes = new Smooth[this.audios.Length];
        for (int i = 0; i < this.audios.Length; i++)
        {
            this.volumes[i] = new Smooth();
            this.audios[i].volume = 0f;
        }
    }
    private void Start()
    {
        for (int i = 0; i < this.audios.Length; i++)
        {
            this.audios[i].Play();
        }
    }
    private void Update()
    {
        float target00;
        float target01;
		// Track 0 plays alone on the menu and level-transition states. Both tracks are muted
		// during EnterContinue, while the continue video runs. Both play in every other state,
		// Playing included.
		switch (Service<Game>.Instance.State)
		{
		    case GameState.Intro:
		    case GameState.Start:
		    case GameState.UnmountLevel:
		    case GameState.End:
		    	target00 = 1f;
		    	target01 = 0;
		        break;
		    case GameState.EnterContinue:
		    	target00 = 0;
		    	target01 = 0;
		        break;
		    default:
		    	target00 = 1f;
		    	target01 = 1f;
		        break;
		}
        
        // Expects at least two AudioSources on the object. The step passed to Calc is deltaTime
        // scaled by TransitionTime.
        this.audios[0].volume = this.volumes[0].Calc(target00, this.audios[0].volume, Time.deltaTime * this.TransitionTime);
        this.audios[1].volume = this.volumes[1].Calc(target01, this.audios[1].volume, Time.deltaTime * this.TransitionTime);

    }
}
