/*
 * Widens a layout spacer so it takes half of the extra horizontal room on screens wider than the
 * reference. When a screen-size service exists, Awake subscribes to its change event and finds a
 * CanvasScaler above. Start and every later change then recompute the preferred width from the
 * editor width.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(LayoutElement))]
public class SkinItemSpacer : MonoBehaviour
{    
    private LayoutElement layoutElement;
    private CanvasScaler canvasScaler;
    
    private float widthOriginal;
    private float widthScale;
    
    void Awake()
    {
        layoutElement = GetComponent<LayoutElement>();
        
        widthOriginal = layoutElement.preferredWidth;
        
        if (Service<TickScreenSize>.Instance !=  null)
        {
            Service<TickScreenSize>.Instance.OnChanged += onScreenChanged;
            
            canvasScaler = this.GetTopComponentInParent<CanvasScaler>();
            if (canvasScaler == null)
            {
                Debug.LogError("CanvasScaler was not set in Scene.");
            }
        }
    }
    
    void Start()
    {
        onScreenChanged();
    }
    
    void OnDestroy()
    {
        if (Service<TickScreenSize>.IsInstanced)
        {
            Service<TickScreenSize>.Instance.OnChanged -= onScreenChanged;
        }
    }
    
    void onScreenChanged()
    {
        // Without the service or a CanvasScaler, the spacer keeps its editor width.
        if (canvasScaler == null)
        {
            return;
        }
        
        // Example: a 1920x1080 reference on a 2560x1080 screen gives ratio 1, so the screen spans
        // 2560 reference units, 640 more than the reference. Half of that, 320, is added to the
        // original width; a narrower screen gives a negative addition.
        var ratio = canvasScaler.referenceResolution.y / Screen.height;
        
        widthScale = Screen.width * ratio - canvasScaler.referenceResolution.x;
        
        layoutElement.preferredWidth = widthOriginal + widthScale / 2;
    }
}
