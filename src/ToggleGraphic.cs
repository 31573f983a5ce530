/*
 * Fades a Graphic's alpha in step with either a Tween's progress or a Selectable's selection,
 * preferring the Tween when both exist. The alpha recorded in Awake stands for full visibility.
 * update passes the 0 to 1 value through FromUnit with bounds 0 and that alpha, with selection
 * giving 1 and unselection 0. With IsDeactivatingOnInvisible set, the graphic's GameObject is
 * switched off at zero alpha and back on once the alpha rises again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ToggleGraphic : MonoBehaviour
{
    protected float alphaOriginal;
    
    public Selectable Selectable;
    public Tween Tween;
    public Graphic Target;
    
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
            Target = GetComponent<Graphic>();
        }
        if (Target == null)
        {
            Debug.LogError("Target was not set in Editor.");
        }
        
        // Read only once, so later runtime changes to the colour's alpha are not picked up as the
        // full value.
        alphaOriginal = Target.color.a;
        
        if (alphaOriginal == 0)
        {
            Debug.LogWarning("Original alpha value is set to zero");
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
        var temp = Target.color;
        temp.a = value.FromUnit(0, alphaOriginal);
        Target.color = temp;
        
        if (IsDeactivatingOnInvisible)
        {
            updateActive();
        }
    }
    
    void updateActive()
    {
        if (Target.gameObject.activeSelf)
        {
            if (Target.color.a == 0)
            {
                Target.gameObject.SetActive(false);
            }
        }
        else
        {
            if (Target.color.a > 0)
            {
                Target.gameObject.SetActive(true);
            }
        }
    }
}
