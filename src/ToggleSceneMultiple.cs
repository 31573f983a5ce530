/*
 * Slides a RectTransform toward a position chosen by the current UI scene, using a damped spring
 * stepped each frame. Awake subscribes onSceneChanged to the UIScene service and snaps Target to
 * InvisiblePosition. onSceneChanged picks the first VisibleScenes entry that matches the new scene
 * and uses its paired VisiblePositions entry as positionTarget, or falls back to
 * InvisiblePosition. Update moves anchoredPosition toward positionTarget. If enabled, it also
 * deactivates a separate Target object once that object has settled while invisible.
 */
using UnityEngine;

public class ToggleSceneMultiple : MonoBehaviour
{
    //--------------------------------------------------------------------------
    // INSPECTOR
    //--------------------------------------------------------------------------

    public RectTransform Target = null;
    /// <summary>
    /// Paired by index with VisiblePositions; extra entries in the longer array are ignored.
    /// </summary>
    [EnumFlags] public UIScenes[] VisibleScenes;
    public Vector2[] VisiblePositions;
    public Vector2 InvisiblePosition;
    public float Speed;
    public bool IsDeactivatingOnInvisible = false;

    //--------------------------------------------------------------------------
    // MEMBERS
    //--------------------------------------------------------------------------
    
    private Vector2 positionTarget = Vector2.zero;
    /// <summary>
    /// Velocity carried between frames by Update's spring; it starts at zero so the first move
    /// eases in.
    /// </summary>
    private Vector2 speed = Vector2.zero;
    private bool isInvisible = false;

    //--------------------------------------------------------------------------
    // MONOBEHAVIOURS
    //--------------------------------------------------------------------------

    private void Awake()
    {
        if(Service<UIScene>.Instance == null)
            Debug.LogError("UIScene was not set in Scene.");

        if(Target == null)
            Target = GetComponent<RectTransform>();

        if(Target == null)
            Debug.LogError("Target was not set in Editor.");

        Service<UIScene>.Instance.OnChanged += onSceneChanged;
        positionTarget = InvisiblePosition;
        Target.anchoredPosition = InvisiblePosition;
    }

    private void OnDestroy()
    {
        if(Service<UIScene>.IsInstanced)
            Service<UIScene>.Instance.OnChanged -= onSceneChanged;
    }

    private void Update()
    {
        float delta = Time.deltaTime * Speed;
        Vector2 position = Target.anchoredPosition;
        Vector2 distance = positionTarget - position;
        // Velocity is pulled toward the remaining distance, applied, then damped toward zero, all
        // scaled by delta; e.g. Speed 10 at 60 fps gives delta about 0.167, so a 100-unit gap
        // first raises speed to about 16.7 and moves Target about 2.8 units.
        speed = Vector2.Lerp(speed, distance, delta);
        position += speed * delta;
        speed = Vector2.Lerp(speed, Vector2.zero, delta);
        Target.anchoredPosition = position;

        if(!IsDeactivatingOnInvisible)
            return;

        // Skipped when Target is this object, since deactivating it would also stop this Update
        // and nothing here could reactivate it.
        if(Target.gameObject == gameObject)
            return;

        // Uses the distance measured before this frame's move, so settled means within one unit of
        // InvisiblePosition.
        bool state = isInvisible && distance.magnitude < 1.0f;

        if(Target.gameObject.activeSelf)
        {
            if(state)
                Target.gameObject.SetActive(false);
        }
        else
        {
            if(!state)
                Target.gameObject.SetActive(true);
        }
    }

    //--------------------------------------------------------------------------
    // CALLBACKS
    //--------------------------------------------------------------------------

    private void onSceneChanged(UIScenes scene)
    {
        int length = Mathf.Min(VisibleScenes.Length, VisiblePositions.Length);

        for(int i = 0; i < length; i++)
        {
            // The first matching entry wins, so array order sets priority when several entries
            // match one scene.
            if(VisibleScenes[i].Has(scene))
            {
                positionTarget = VisiblePositions[i];
                isInvisible = false;
                return;
            }
        }

        positionTarget = InvisiblePosition;
        isInvisible = true;
    }
}
