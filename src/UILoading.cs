/*
 * Loading screen service that slides in and out through a ToggleSimple and bobs its icon while
 * visible. Show turns the toggle's Tween on and resets the timer; Dismiss turns it off. Update
 * moves the icon vertically by AnimationMove evaluated at the timer and scaled by
 * AnimationDistance. The movement is centered on the height recorded in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script controls beheavour of
/// the loading screen.
/// </summary>

public class UILoading : Service<UILoading>
{
    //--------------------------------------------------------------------------
    // PROPERTIES
    //--------------------------------------------------------------------------

    public ToggleSimple ToggleSimple;
    public Image Icon;
    public AnimationCurve AnimationMove;
    public float AnimationSpeed = 1f;
    public float AnimationDistance = 32f;

    //--------------------------------------------------------------------------
    // MEMBERS
    //--------------------------------------------------------------------------

    private float timer = 0;
    private float yOriginal = 0;

    //--------------------------------------------------------------------------
    // MONOBEHAVIOURS
    //--------------------------------------------------------------------------

    private void Awake()
    {
        if(ToggleSimple == null)
            ToggleSimple = GetComponent<ToggleSimple>();

        if(ToggleSimple == null)
            Debug.LogError("ToggleSimple was not set in Editor.");

        if(Icon == null)
            Debug.LogError("Icon was not set in Editor.");

        yOriginal = Icon.transform.localPosition.y;
    }

    private void Update()
    {
        // Bobbing stops only once the hide tween has fully finished, so it continues while the
        // screen slides out.
        if(ToggleSimple.Tween.Delta == 0)
            return;

        timer += Time.deltaTime * AnimationSpeed;
        // timer grows without bound, so AnimationMove's wrap mode decides whether the bob repeats.
        float move = AnimationMove.Evaluate(timer);

        Vector3 position = Icon.transform.localPosition;
        position.y = yOriginal + move * AnimationDistance;
        Icon.transform.localPosition = position;
    }

    //--------------------------------------------------------------------------
    // PUBLIC
    //--------------------------------------------------------------------------

    public void Show()
    {
        ToggleSimple.Tween.IsOn = true;
        timer = 0;
    }

    public void Dismiss()
    {
        ToggleSimple.Tween.IsOn = false;
    }
}
