/*
 * Moves a RectTransform between InvisiblePosition and the position it had at Awake, following the
 * eased Delta of a Tween. Awake looks on the same object for any unset Tween or Target, records
 * the original position and subscribes tweening to OnTween. OnDestroy unsubscribes it. Subclasses
 * may override all three methods.
 */
using UnityEngine;

/// <summary>
/// This script controls tweening to a given target.
/// It is used to create animations between screens.
/// </summary>

public class ToggleSimple : MonoBehaviour
{
    //--------------------------------------------------------------------------
    // MEMBERS
    //--------------------------------------------------------------------------

    protected Vector2 positionOriginal = Vector2.zero;

    //--------------------------------------------------------------------------
    // PROPERTIES
    //--------------------------------------------------------------------------

    public Tween Tween = null;
    public RectTransform Target = null;
    public Vector2 InvisiblePosition;
    public bool IsDeactivatingOnInvisible = false;

    //--------------------------------------------------------------------------
    // PROTECTED
    //--------------------------------------------------------------------------

    protected virtual void Awake()
    {
        if(Tween == null)
            Tween = GetComponent<Tween>();

        if(Tween != null)
            Tween.OnTween += tweening;
        else
            Debug.LogError("Tween was not set in Editor.");

        if(Target == null)
            Target = GetComponent<RectTransform>();

        if(Target != null)
            positionOriginal = Target.anchoredPosition;
        else
            Debug.LogError("Target was not set in Editor.");
    }

    protected virtual void OnDestroy()
    {
        if(Tween != null)
            Tween.OnTween -= tweening;
    }

    protected virtual void tweening(Tween tween)
    {
        // Delta 0 places Target at InvisiblePosition and 1 at its original position; e.g. 0.5 puts
        // it halfway between them.
        Target.anchoredPosition = Vector2.Lerp(InvisiblePosition, positionOriginal, tween.Delta);

        if(!IsDeactivatingOnInvisible)
            return;

        // A Target on this same object is never deactivated, so the component never switches
        // itself off.
        if(Target.gameObject == gameObject)
            return;

        if(Target.gameObject.activeSelf)
        {
            // The object is hidden only at exactly zero and shown again as soon as Delta rises
            // above it, so it stays visible throughout any tween.
            if(tween.Delta == 0)
                Target.gameObject.SetActive(false);
        }
        else
        {
            if(tween.Delta > 0)
                Target.gameObject.SetActive(true);
        }
    }
}
