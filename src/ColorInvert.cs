/*
 * Tints the camera background by music time. Outside Playing it is pinned to baseColor. While
 * playing it eases toward altColor once the music source has played past timeToChange, and toward
 * baseColor before that.
 */
using UnityEngine;

public class ColorInvert : MonoBehaviour 
{
    #region User interface
    [SerializeField]
    protected AudioSource musicSource;
    [SerializeField]
    protected Color baseColor;
    [SerializeField]
    protected Color altColor;
    [SerializeField]
    protected float timeToChange;
    [SerializeField]
    protected float speed;
    #endregion
    #region Monobehaviour methods / events
    // Use this for initialization
    private void Start ()
    {
        this.camera.backgroundColor = baseColor;
    }
    
    // Update is called once per frame
    private void Update () 
    {

        if(Service<Game> .Instance.State == GameState.Playing)
        {
            if(musicSource.time > timeToChange)
            {
                // Lerp by deltaTime×speed closes a fixed fraction of the remaining gap each frame.
                // For example, speed 3 at 60 fps closes 5% per frame.
                this.camera.backgroundColor = Color.Lerp(this.camera.backgroundColor,this.altColor,Time.deltaTime * speed);
            }
            else
            {
                this.camera.backgroundColor = Color.Lerp(this.camera.backgroundColor, this.baseColor, Time.deltaTime * speed);
            }
        }
        else
        {
            this.camera.backgroundColor = this.baseColor;
        }
	}
    #endregion
}
