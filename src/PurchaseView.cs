/*
 * Presents one PurchaseData item as a selectable entry with a name, an icon and a highlight image.
 * Awake takes any missing Switch, Button or Highlight from the same GameObject and subscribes to
 * the Switch's selection events. It also forwards clicks to OnClick, and hides the highlight by
 * recording its alpha and then zeroing it. Selection restores that alpha and raises OnSelected;
 * unselection hides the highlight again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PurchaseView : View<PurchaseData>
{
    private float alphaOriginal;
    
    public Switch Switch;
    public Image Highlight;
    public Image Icon;
    public Text Name;
    public Button Button;
    public Action<PurchaseView> OnClick;
    public Action<PurchaseView> OnSelected;
    
    void Awake()
    {
        if (Icon == null)
        {
            Debug.LogError("Icon was not set in Editor.");
        }
        
        if (Switch == null)
        {
            Switch = GetComponent<Switch>();
        }
        if (Switch == null)
        {
            Debug.LogError("Switch was not set in Editor.");
        }
        
        if (Button == null)
        {
            Button = GetComponent<Button>();
        }
        if (Button == null)
        {
            Debug.LogError("Button was not set in Editor.");
        }
        
        if (Highlight == null)
        {
            Highlight = GetComponent<Image>();
        }
        if (Highlight == null)
        {
            Debug.LogError("Highlight was not set in Editor.");
        }
        
        Switch.OnSelected += onSelected;
        Switch.OnUnselected += onUnselected;

        Button.onClick.AddListener(onClick);
        
        // The alpha is captured before it is zeroed so updateColor can restore the editor value.
        // Swapping these steps would leave the highlight invisible even when selected.
        alphaOriginal = Highlight.color.a;
        
        var temp = Highlight.color;
        temp.a = 0;
        Highlight.color = temp;
    }
    
    public void onClick()
    {
        if (OnClick != null)
        {
            OnClick(this);
        }
    }
    
    protected void onSelected()
    {
        if (OnSelected != null)
        {
            OnSelected(this);
        }
        
        updateColor();
    }
    
    protected void onUnselected()
    {
        updateColor();
    }
    
    protected override void onAdded(Data data)
    {
        base.onAdded(Data);
        
        // Name and icon are set only when the item is added; this class does not override the
        // change hook.
        Name.text = Data.Name;
        Icon.sprite = Data.Icon;
    }
    
    private void updateColor()
    {
		var temp = Highlight.color;
        temp.a = Switch.IsSelected ? alphaOriginal : 0;
        Highlight.color = temp;
    }
}
