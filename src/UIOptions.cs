/*
 * Expands and collapses a panel by resizing its RectTransform and blending its Graphic color along
 * a Tween. Awake records the open size and color and subscribes to the Tween and to UIScene
 * changes. It also subscribes to TickScreenSize changes when that service exists. Any scene change
 * or the Escape key closes the panel. The open width is the recorded width plus widthScale, so the
 * panel widens by the amount the screen exceeds the reference width. OnToggle reports true when
 * fully open and false when fully closed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script controls animation of "More" screen.
/// </summary>

public class UIOptions : MonoBehaviour
{
	//--------------------------------------------------------------------------
	// PROPERTIES
	//--------------------------------------------------------------------------

	public Tween Tween = null;
	public RectTransform Target = null;
	public Vector2 CollapsedSize;
	public Graphic Graphic;
	public Color CollapsedColor;
	public System.Action<bool> OnToggle = null;

	/// <summary>
	/// Counts as open during any part of the tween, including while it closes.
	/// </summary>
	public bool IsOn { get { return Tween.Delta > 0f; } }

	//--------------------------------------------------------------------------
	// MEMBERS
	//--------------------------------------------------------------------------

	private CanvasScaler canvasScaler = null;
	private Vector2 sizeOriginal = Vector2.zero;
	private Color colorOriginal = Color.white;
	private float widthScale = 0f;

	//--------------------------------------------------------------------------
	// MONOBEHAVIOURS
	//--------------------------------------------------------------------------

	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
			Tween.IsOn = false;
	}

	private void Awake()
	{
		if(Service<UIScene>.Instance == null)
			Debug.LogError("UIScene was not set in Scene.");

		if(Tween == null)
			Tween = GetComponent<Tween>();

		if(Tween == null)
			Debug.LogError("Tween was not set in Editor.");

		if(Target == null)
			Target = GetComponent<RectTransform>();

		if(Target == null)
			Debug.LogError("Target was not set in Editor.");

		if(Graphic == null)
			Graphic = GetComponent<Graphic>();

		if(Graphic == null)
			Debug.LogError("Graphic was not set in Editor.");

		Tween.OnTween += tweening;
		// The size at Awake is taken as the open size.
		sizeOriginal = Target.rect.size;
		colorOriginal = Graphic.color;
		Service<UIScene>.Instance.OnChanged += onSceneChanged;

		if(Service<TickScreenSize>.Instance != null)
		{
			Service<TickScreenSize>.Instance.OnChanged += onScreenChanged;
			canvasScaler = this.GetTopComponentInParent<CanvasScaler>();
		
			if(canvasScaler == null)
				Debug.LogError("CanvasScaler was not set in Scene.");
		}
	}

	private void Start()
	{
		// Computed once at Start even without a screen-size event; with no TickScreenSize service
		// at Awake it returns early and widthScale stays 0.
		onScreenChanged();
	}

	private void OnDestroy()
	{
		if(Service<UIScene>.IsInstanced)
			Service<UIScene>.Instance.OnChanged -= onSceneChanged;

		if(Service<TickScreenSize>.IsInstanced)
			Service<TickScreenSize>.Instance.OnChanged -= onScreenChanged;

		if(Tween != null)
			Tween.OnTween -= tweening;
	}

	//--------------------------------------------------------------------------
	// PRIVATE
	//--------------------------------------------------------------------------

	private void tweening(Tween tween)
	{
		Vector2 sizeOpen = new Vector2(sizeOriginal.x + widthScale, sizeOriginal.y);
		// sizeDelta equals the rect size only when the anchors do not stretch, which is what lets
		// the recorded rect size serve as the open sizeDelta.
		Target.sizeDelta = Vector2.Lerp(CollapsedSize, sizeOpen, tween.Delta);
		Graphic.color = Color.Lerp(CollapsedColor, colorOriginal, tween.Delta);

		if( OnToggle != null )
		{
			// Fires only at the two ends; intermediate steps report nothing.
			if(tween.Delta == 1)
				OnToggle( true );
			else if(tween.Delta == 0)
				OnToggle( false );
		}
	}

	//--------------------------------------------------------------------------
	// CALLBACKS
	//--------------------------------------------------------------------------

	private void onSceneChanged(UIScenes scene)
	{
		Tween.IsOn = false;
	}

	private void onScreenChanged()
	{
		if(canvasScaler == null)
			return;

		// Set cell width size in accordance to the current vertical screen size.
		float verticalScale = canvasScaler.referenceResolution.y / Screen.height;
		// Converts the screen width into reference units and keeps the excess; e.g. reference
		// 1280x720 on a 2340x1080 screen gives scale 0.667, width 1560 and widthScale 280.
		widthScale = (Screen.width * verticalScale) - canvasScaler.referenceResolution.x;
	}
}
