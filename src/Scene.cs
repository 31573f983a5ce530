/*
 * Zooms a UI scene in and out with the game state. While the current state Has the scene's State,
 * the scale eases toward ScaleIn; otherwise it eases toward ScaleOut. Start sets the scale
 * directly, so nothing animates on load.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))] 
public class Scene : MonoBehaviour
{
	#region User interface
	public RectTransform Container;
	[EnumFlags]
    public GameState State;
	public float ScaleIn = 1f;
    public float ScaleOut = 10f;
	public float Speed = 10f;
	#endregion
	#region Properties
	protected Smooth smooth = new Smooth();
    protected float bias = 0.05f;
	protected CanvasGroup group;
	protected float scale;
	#endregion
	#region Monobehaviour methods / events
	private void Awake()
	{
		this.group = this.GetComponent<CanvasGroup>();
	}
	private void Start()
	{
		this.scale = Service<Game>.Instance.State.Has(this.State) ? this.ScaleIn : this.ScaleOut;
    }
    private void Update()
	{
		float target = Service<Game>.Instance.State.Has(this.State) ? this.ScaleIn : this.ScaleOut;
		this.scale = this.smooth.Calc(target, this.scale, Time.deltaTime*this.Speed);
        this.transform.localScale = new Vector3(this.scale, this.scale, this.scale);
        // Opacity and blocks
        bool isInBottomBound = Mathf.Abs(this.scale - this.ScaleOut) < this.bias;
        bool isInTopBound = Mathf.Abs(this.scale - this.ScaleIn) < this.bias;
		// Within bias of ScaleOut the contents are switched off. The scene takes raycasts only
		// within bias of ScaleIn, so a scene that is still animating cannot be clicked.
		this.Container.gameObject.SetActive(!isInBottomBound);
		this.group.blocksRaycasts = isInTopBound;
		// Opacity follows where the scale sits between ScaleIn and ScaleOut, as given by ToUnit.
		this.group.alpha = 1f - this.scale.ToUnit(this.ScaleIn, this.ScaleOut);
	}
	#endregion
}
