/*
 * Keeps at most one of its child Switch components selected, and raises OnSelected and
 * OnUnselected as the choice changes. Every selection path ends in select, which unselects the
 * previous switch before recording the new one. The public Selected field can also be set
 * directly; Update compares it with selectedLast and applies the change on the next frame.
 */
using System;
using UnityEngine;

public class Switcher : MonoBehaviour
{
    protected Switch selectedLast;
    
    public Switch Selected;
    public Action<Switch> OnSelected;
    public Action<Switch> OnUnselected;

    void Start()
    {
        // When nothing was assigned in the editor, the first interactable child switch is chosen
        // at startup.
        if (Selected == null)
        {
            SelectFirst();
        }
    }
    
    void Update()
    {        
        if (Selected != selectedLast)
        {
            Select(Selected);
        }
    }
    
    public void Select(Switch item)
    {
        select(item);
    }
    
    public void Select(int index)
    {
        var switches = transform.GetComponentsInChildren<Switch>();
        if (switches.Length == 0) 
        {
            unselect();
            return;
        }
        
        // Out-of-range indexes are clamped: with three switches, -1 selects the first and 5
        // selects the third.
        if (index < 0)
        {
            index = 0;
        }
        
        if (index >= switches.Length)
        {
            index = switches.Length - 1;
        }
        
        select(switches[index]);
    }
    
    public void SelectFirst()
    {    
        var switches = transform.GetComponentsInChildren<Switch>();
        if (switches.Length == 0) 
        {
            return;
        }
        
        var i = 0;
        while (i < switches.Length && !switches[i].IsInteractable) i++;
        if (i >= switches.Length) 
        {
            return;
        }
            
        if (selectedLast == switches[i]) 
        {
            return;
        }
        
        unselect();
            
        select(switches[i]);
    }
    
    public void Unselect()
    {
        select(null);
    }
    
    protected void select(Switch item)
    {
        if(selectedLast == item)
        {
            return;
        }
        
        // A non-interactable switch is refused, and the current selection stays as it was.
        if (item != null && !item.IsInteractable)
        {
            return;
        }
        
        unselect();
        
        selectedLast = item;
        
        if (Selected != item)
        {
            Selected = item;
        }
        
        if (item == null)
        {
            return;
        }
        
        if (OnSelected != null)
        {
            OnSelected(item);
        }
        
        // When the selection started at the switch itself, that switch is already marked selected
        // and is not called again.
        if (!item.IsSelected)
        {
            item.Select();
        }
    }
    
    protected void unselect()
    {
        if (selectedLast == null)
        {
            return;
        }
        
        if (OnUnselected != null)
        {
            OnUnselected(selectedLast);
        }
        
        // Cleared before Switch.Unselect runs, so it does not call back into this group and
        // OnUnselected fires once; the IsSelected check stops the recursion.
        Switch last = selectedLast;
        selectedLast = null;
        Selected = null;
        if (last.IsSelected)
        {
            last.Unselect();
        }
    }
}
