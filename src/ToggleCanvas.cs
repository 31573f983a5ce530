/*
 * Shows or hides a target object in step with either a Tween's progress or a Selectable's selected
 * state. A Tween takes precedence, and the Selectable is used only when no Tween is found. Each
 * change becomes a value from 0 to 1 that is passed to update, with selection giving 1 and
 * unselection 0. On a NestedCanvas target this switches the canvas; otherwise it scales a
 * CanvasGroup's alpha and gates its input.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ToggleCanvas : MonoBehaviour
{
    protected CanvasGroup canvasGroup;
    protected NestedCanvas canvas;
    
    protected float alphaOriginal;
    protected bool interactableOriginal;
    protected bool blocksRaycastsOriginal;
    
    public Selectable Selectable;
    public Tween Tween;
    public GameObject Target;
    
    public bool IsDeactivatingOnInvisible;
    
    protected virtual void Awake()
    {
        if (Selectable == null)
        {
            Selectable = GetComponent<Selectable>();
        }
        
        if (Tween == null)
        {
            Tween = GetComponent<Tween>();
        }
        
        if (Target == null)
        {
            Target = gameObject;
        }
        
        canvas = Target.GetComponent<NestedCanvas>();
        canvasGroup = Target.GetComponent<CanvasGroup>();
        
        if (canvas == null && canvasGroup == null)
        {
            Debug.LogError("Target does not contain Canvas or CanvasGroup component.");
        }
        
        // The group's editor settings are recorded once so they can be restored at full
        // visibility. Interactable and raycast blocking are only ever turned off relative to these
        // values, never turned on beyond them.
        if (canvasGroup != null)
        {
            alphaOriginal = canvasGroup.alpha;
            interactableOriginal = canvasGroup.interactable;
            blocksRaycastsOriginal = canvasGroup.blocksRaycasts;
            
            if (alphaOriginal == 0)
            {
                Debug.LogWarning("Original alpha value is set to zero");
            }
        }
        
        if (Tween != null)
        {
            Tween.OnTween += tweening;
        }
        else if (Selectable != null)
        {
            Selectable.OnSelected += selected;
            Selectable.OnUnselected += unselected;
        }
        else
        {
            Debug.LogError("Selectable or Tween were not set in Editor.");
        }
    }
    
    void OnDestroy()
    {
        if (Tween != null)
        {
            Tween.OnTween -= tweening;
        }
        else if (Selectable != null)
        {
            Selectable.OnSelected -= selected;
            Selectable.OnUnselected -= unselected;
        }
    }
    
    void tweening(Tween tween)
    {
        update(tween.Delta);
    }
    
    void selected()
    {
        update(1);
    }
    
    void unselected()
    {
        update(0);
    }
    
    void update(float value)
    {
        if (canvas != null)
        {
            // Only a value of exactly 1 enables the canvas, so a tween partway through keeps it
            // hidden.
            canvas.IsEnabled = value == 1;
        }
        else if (canvasGroup != null)
        {
            canvasGroup.alpha = value.FromUnit(0, alphaOriginal);
            // Input needs full visibility, but raycasts are blocked at any value above 0. At 0.5,
            // for example, the group catches clicks without being interactable.
            canvasGroup.interactable = interactableOriginal && value == 1;
            canvasGroup.blocksRaycasts = blocksRaycastsOriginal && value > 0;
            
            if (IsDeactivatingOnInvisible)
            {
                updateActive();
            }
        }
    }
    
    void updateActive()
    {
        if (canvasGroup == null)
        {
            return;
        }
        
        if (Target.gameObject.activeSelf)
        {
            if (canvasGroup.alpha == 0)
            {
                Target.gameObject.SetActive(false);
            }
        }
        else
        {
            if (canvasGroup.alpha > 0)
            {
                Target.gameObject.SetActive(true);
            }
        }
    }
}
