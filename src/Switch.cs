/*
 * A selectable toggle that belongs to a Switcher group, which keeps one switch selected at a time.
 * A click selects it when interactable. Select and Unselect change the switch's own IsSelected
 * flag first, then inform the group, then raise OnSelected or OnUnselected. The group is found on
 * an ancestor when first needed, and is created on the parent if none exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Switch : Selectable, IPointerClickHandler
{
    public Switcher Switcher;
        
    void Awake()
    {   
        if (selectable == null)
        {
            selectable = GetComponent<UnityEngine.UI.Selectable>();
        }
        
        if (selectable == null)
        {
            Debug.LogError("Selectable object not found in GameObject.");
        }
    }

    void Start()
    {
        if (Switcher == null)
        {
            getSwitcher();   
        }
    }

    void OnDisable()
    {
        // Reacts only when this GameObject itself was deactivated, not when the component alone
        // was disabled.
        if (gameObject.activeSelf)
        {
            return;
        }
        
        if (!IsSelected)
        {
            return;
        }
            
        if (Switcher == null)
        {
            getSwitcher();
        }
        
        if (Switcher != null)
        {
            // When this switch is hidden while selected, the group falls back to its first shown
            // switch.
            Switcher.Select(0);
        }
    }
    
    public void OnPointerClick(PointerEventData eventData)
    {
        if (IsInteractable)
        {
            Select();
        }
    }

    public void Select()
    {
        if (IsSelected)
        {
            return;
        }
        
        // IsSelected is set before the group is called, because Switcher.select calls Select again
        // only for a switch not yet selected; this order stops that loop.
        IsSelected = true;
        
        if (Switcher == null)
        {
            getSwitcher();
        }
        
        if (Switcher != null && Switcher.Selected != this)
        {
            Switcher.Select(this);
        }
        
        if (OnSelected != null)
        {
            OnSelected();
        }
    }
    
    public void Unselect()
    {
        if (!IsSelected)
        {
            return;
        }
        
        IsSelected = false;
        
        if (Switcher == null)
        {
            getSwitcher();
        }
        
        if (Switcher != null && Switcher.Selected != null)
        {
            Switcher.Unselect();
        }
        
        if (OnUnselected != null)
        {
            OnUnselected();
        }
    }

    void getSwitcher()
    {
        if (transform.parent == null)
        {
            return;
        }
            
        Switcher = GetComponentInParent<Switcher>();
        
        if (Switcher == null)
        {
            // With no Switcher above, a new one is added to the parent, so sibling switches later
            // find and share it.
            Switcher = transform.parent.gameObject.AddComponent<Switcher>();
        }
    }
}
