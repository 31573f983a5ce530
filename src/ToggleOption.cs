/*
 * Chains two tweens so a target appears after its source finishes. When the source tween reaches
 * 1, the target tween is switched on after a short delay; any source value below 1 switches it off
 * at once. The target tween's progress scales Target from zero to its original scale, and can
 * deactivate and reactivate it. TweenSource and TweenTarget both default to the Tween on this
 * GameObject when unset.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ToggleOption : MonoBehaviour
{
    private Vector3 scaleOriginal;
    private float time;
    
    public Tween TweenTarget;
    public Tween TweenSource;
    public RectTransform Target;
    
    public bool IsDeactivatingOnInvisible;

    void Awake()
    {
        if (TweenSource == null)
        {
            TweenSource = GetComponent<Tween>();
        }
        if (TweenSource == null)
        {
            Debug.LogError("TweenSource was not set in Editor.");
        }
        
        if (TweenTarget == null)
        {
            TweenTarget = GetComponent<Tween>();
        }
        if (TweenTarget == null)
        {
            Debug.LogError("TweenTarget was not set in Editor.");
        }
        
        if (Target == null)
        {
            Target = GetComponent<RectTransform>();
        }
        if (Target == null)
        {
            Debug.LogError("Target was not set in Editor.");
        }

        TweenSource.OnTween += tweeningSource;
        TweenTarget.OnTween += tweeningTarget;
        
        scaleOriginal = Target.localScale;
    }
    
    void OnDestroy()
    {
        if (TweenSource != null)
        {
            TweenSource.OnTween -= tweeningSource;
        }
        if (TweenTarget != null)
        {
            TweenTarget.OnTween -= tweeningTarget;
        }
    }
    
    void tweeningSource(Tween tween)
    {
        // Any source progress below 1 turns the target tween off at once, and cancels a delayed
        // turn on still pending.
        if (tween.Delta < 1)
        {
            StopAllCoroutines();
            TweenTarget.IsOn = false;
        }
        else if (tween.Delta == 1)
        {
            // The delay is stored in time and read by the coroutine when it starts. The bounds
            // passed to RandomHelper.X.Range are 0 and 0.1.
            time = RandomHelper.X.Range(0, 0.1f);
            StartCoroutine(onTween());
        }
    }
    
    IEnumerator onTween()
    {
        yield return new WaitForSeconds(time);
        
        TweenTarget.IsOn = true;
    }
    
    void tweeningTarget(Tween tween)
    {
        // At Delta 0.5, the target is at half its original scale.
        Target.localScale = Vector3.Lerp(Vector3.zero, scaleOriginal, tween.Delta);
        
        if (!IsDeactivatingOnInvisible)
        {
            return;
        }
        
        // A Target on this same GameObject is never deactivated here, since deactivating it would
        // also stop this component's coroutines.
        if (Target.gameObject == gameObject)
        {
            return;
        }
        
        if (Target.gameObject.activeSelf)
        {
            if (tween.Delta == 0)
            {
                Target.gameObject.SetActive(false);
            }
        }
        else
        {
            if (tween.Delta > 0)
            { 
                Target.gameObject.SetActive(true);
            }
        }
    }
}
