/*
 * Drives a progress value between 0 and 1 over TweenTime seconds and reports each step to OnTween
 * subscribers. Setting IsOn calls update, either directly or through a Selectable's selected and
 * unselected events. update then does one of three things: stores the request while the object is
 * inactive, jumps straight to the end value when a tween cannot run, or starts the tweening
 * coroutine. The raw delta advances linearly and is clamped, while the public Delta is its eased
 * form. OnEnable resumes an interrupted tween and applies any stored request.
 */
using UnityEngine;
using System.Collections;

public class Tween : MonoBehaviour
{
    //--------------------------------------------------------------------------
    // PROPERTIES
    //--------------------------------------------------------------------------

    public TweenState State { get { return getState(); } }

    public System.Action<Tween> OnTween { get; set; }
    /// <summary>
    /// Eased value passed to listeners; Start and instant changes set it to exactly 0 or 1 without
    /// easing.
    /// </summary>
    public float Delta { get; protected set; }

    public float TweenTime = 0.25f;
    public Selectable Selectable;

    public EasingType EasingType;
    public bool IsOn
    {
        get { return isOn; }
        set { update(value); }
    }

    //--------------------------------------------------------------------------
    // MEMBERS
    //--------------------------------------------------------------------------

    [SerializeField] protected bool isOn = false;

    /// <summary>
    /// Raw linear progress; it keeps its value when the coroutine is stopped, which lets OnEnable
    /// resume from it.
    /// </summary>
    protected float delta = 0f;

    /// <summary>
    /// Request held while the object itself is inactive; isDirty marks it as pending until
    /// OnEnable.
    /// </summary>
    private bool isOnDirty = false;
    private bool isDirty = false;

    //--------------------------------------------------------------------------
    // MONOBEHAVIOURS
    //--------------------------------------------------------------------------

    private void Awake()
    {
        if(Selectable == null)
            Selectable = GetComponent<Selectable>();

        if(Selectable != null)
        {
            Selectable.OnSelected += selected;
            Selectable.OnUnselected += unselected;
        }
    }

    private void OnEnable()
    {
        // Coroutines stop when the object is disabled, so a tween interrupted partway is resumed
        // here; a value set meanwhile is then applied, and the resumed tween follows it.
        if(State == TweenState.Tween)
        {
            StartCoroutine(tweening());
        }

        if(isDirty)
        {
            isDirty = false;
            update(isOnDirty);
        }
    }

    private void OnDestroy()
    {
        if(Selectable != null)
        {
            Selectable.OnSelected -= selected;
            Selectable.OnUnselected -= unselected;
        }
    }

    private void Start()
    {
        // Snaps to the serialized isOn before any tween so listeners start from a consistent end
        // state.
        delta = isOn ? 1 : 0;
        Delta = delta;

        if(OnTween != null)
            OnTween(this);
    }

    //--------------------------------------------------------------------------
    // PROTECTED
    //--------------------------------------------------------------------------

    protected void update(bool value)
    {
        // A request back to the current value also drops one stored while inactive.
        if(isOn == value)
        {
            isDirty = false;
            return;
        }

        // A coroutine cannot be started on an inactive object, so the request waits for OnEnable.
        if(!gameObject.activeSelf)
        {
            isDirty = true;
            isOnDirty = value;
            return;
        }
            
        isOn = value;

        // An object active itself but under an inactive parent cannot run coroutines, and a zero
        // or negative TweenTime would divide by zero, so both cases jump to the end value.
        if(!gameObject.activeInHierarchy || TweenTime <= 0)
        {
            delta = isOn ? 1 : 0;
            Delta = delta;

            if(OnTween != null)
                OnTween(this);
        }
        else
        {
            // A running coroutine reads isOn every frame, so reversing midway turns it around
            // instead of starting a second one.
            if(State != TweenState.Tween)
                StartCoroutine(tweening());
        }
    }

    //--------------------------------------------------------------------------
    // PRIVATE
    //--------------------------------------------------------------------------

    private IEnumerator tweening()
    {
        // Runs at least one step before testing, so a tween starting at 0 or 1 leaves its end
        // first; e.g. TweenTime 0.25 at 60 fps adds about 0.067 per frame, so 0 to 1 takes about
        // 15 frames.
        do
        {
            if(isOn)
                delta += Time.deltaTime / TweenTime;
            else
                delta -= Time.deltaTime / TweenTime;

            delta = Mathf.Clamp01(delta);
            Delta = EasingHelper.Ease(EasingType, delta);

            if(OnTween != null)
                OnTween(this);

            yield return null;
        }
        while(delta > 0f && delta < 1);
    }

    //--------------------------------------------------------------------------
    // CALLBACKS
    //--------------------------------------------------------------------------

    private void selected()
    {
        IsOn = true;
    }

    private void unselected()
    {
        IsOn = false;
    }

    private TweenState getState()
    {
        if(delta == 0)
            return TweenState.Begin;

        if(delta == 1)
            return TweenState.End;

        return TweenState.Tween;
    }
}
