/*
 * Shows one MoreData item as a name label and a remotely loaded image, and reports clicks. Awake
 * takes any missing Button or Image from the same GameObject and routes clicks to OnClick, passing
 * this view. The base view's add and change hooks both refresh the label and the image.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MoreView : View<MoreData>
{
    private float highlightOriginal;
    private float iconOriginal;
    
    public RawImageLoader Image;
    public Text Name;
    public Button Button;
    public Action<MoreView> OnClick;
    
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
            Image = GetComponent<RawImageLoader>();
        }
        
        if (Name == null)
        {
            Debug.LogError("Name was not set in Editor.");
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
        Name.text = Data.Name;
        
        // A load is requested only when the URL differs from the loader's current one, so a change
        // that keeps the same URL starts no new request.
        if (Image.Url != Data.ImageUrl)
        {
            Image.Load(Data.ImageUrl);
        }
    }
}
