/*
 * Shows one PhotoData item's texture in a RawImage and forwards button clicks to OnClick, passing
 * this view. Awake looks up any missing Button or Image on the same GameObject. Both the add and
 * change hooks of the base view copy the data's texture onto the image.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PhotoView : View<PhotoData>
{
    private float highlightOriginal;
    private float iconOriginal;
    
    public RawImage Image;
    public Button Button;
    public Action<PhotoView> OnClick;
    
    void Awake()
    {
        if (Button == null)
        {
            Button = GetComponent<Button>();
        }
        if (Button == null)
        {
            Debug.LogError("Button was not set in Editor.");
        }
        
        if (Image == null)
        {
            Image = GetComponent<RawImage>();
        }
        
        Button.onClick.AddListener(onClick);
    }
    
    public void onClick()
    {
        if (OnClick != null)
        {
            OnClick(this);
        }
    }
    
    protected override void onAdded(Data data)
    {
        updateData();
    }
    
    protected override void onChanged(Data data)
    {
        updateData();
    }
    
    void updateData()
    {
        if (Image.texture != Data.Texture)
        {
            Image.texture = Data.Texture;
        }
    }
}
