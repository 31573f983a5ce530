/*
 * Lets a Canvas be switched off by its own flag or by any enclosing NestedCanvas. Setting
 * IsEnabled recomputes the effective state and pushes it down to the NestedCanvas components
 * below. Awake forces the own flag to true, and Start rescans the hierarchy before applying it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(GraphicRaycaster))]
public class NestedCanvas : UIBehaviour
{
    private NestedCanvas parent;
    private NestedCanvas[] children;
    private Canvas canvas;
    
    [SerializeField]
    private bool isEnabled;
    [SerializeField]
    private bool isOverrideEnabled;
    
    public bool IsEnabled
    {
        get { return isEnabled; }
        set
        {
            isEnabled = value;
            update();
        }
    }

    protected override void Awake()
    {
        base.Awake();

        canvas = GetComponent<Canvas>();
        
        findCanvases();

        isEnabled = true;
    }
    
    protected override void Start()
    {
        base.Start();

        findCanvases();

        update();
    }

    private void update()
    {
        if (parent != null)
        {
            // Disabling an ancestor hides every descendant, while their own flags stay as they
            // were.
            isOverrideEnabled = (isEnabled && parent.isOverrideEnabled);
        }
        else
        {
            isOverrideEnabled = isEnabled;
        }
        
        canvas.enabled = isOverrideEnabled;
        
        // Index 0 of children, and likewise of the parent scan, is this component itself. Starting
        // at 1 avoids recursing into itself, and index 1 of the parent scan is the nearest
        // ancestor.
        for (var i = 1; i < children.Length; i++)
        {
            children[i].update();
        }
    }

    private void findCanvases()
    {
        var canvases = GetComponentsInParent<NestedCanvas>();
        if (canvases.Length > 1)
        {
            parent = canvases[1];
        }
        
        children = GetComponentsInChildren<NestedCanvas>();
    }
}
