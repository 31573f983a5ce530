using System;
using UnityEngine;
using UnityEngine.UI;




/// <summary>
/// The class manages the view of a player's character ( Collectable ).
/// </summary>
public class CollectableView : View<CollectableData>
{
    public Switch Switch;
    public Image Highlight;
    public Image Icon;
    public Image Lock;
    public Image Check;
    public Text Name;
    public Button Button;

    private float highlightOriginal;
    private float iconOriginal;

    public Action<CollectableView> OnClick;
    public Action<CollectableView> OnSelected;

    private void Awake()
    {
        // Each reference falls back to a component on the same object; only Icon, Lock, Name and
        // Check must be set in the editor.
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

        if (Icon == null)
        {
            Debug.LogError("Icon was not set in Editor.");
        }

        if (Lock == null)
        {
            Debug.LogError("Lock was not set in Editor.");
        }

        if (Name == null)
        {
            Debug.LogError("Name was not set in Editor.");
        }

        if (Check == null)
        {
            Debug.LogError("Check was not set in Editor.");
        }

        // Logs only; the subscription below still throws if CoinsManager.Instance is null.
        if (CoinsManager.Instance == null)
        {
            Debug.LogError("CoinsManager was not set in Scene.");
        }

        // Runs after the checks, so a missing Switch or Button throws here after its error was
        // logged.
        Switch.OnSelected += onSelected;
        Switch.OnUnselected += onUnselected;
        Button.onClick.AddListener(onClick);

        // Original alphas are saved before the highlight is hidden so updateColor and updateData
        // can restore them.
        highlightOriginal = Highlight.color.a;
        iconOriginal = Icon.color.a;

        Color color = Highlight.color;
        color.a = 0.0f;
        Highlight.color = color;

        CoinsManager.Instance.OnCoinsUpdated += onCoinsUpdated;
    }

    /// <summary>
    /// The coins handler goes with the view, so a rebuilt or closed list leaves none behind.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (CoinsManager.IsInstanced)
        {
            CoinsManager.Instance.OnCoinsUpdated -= onCoinsUpdated;
        }
    }

    /// <summary>
    /// Called when the button has been clicked.
    /// </summary>
    public void onClick()
    {
        if (OnClick != null)
        {
            OnClick(this);
        }
    }

    /// <summary>
    /// Called when the switch has been turned on.
    /// </summary>
    protected void onSelected()
    {
        if (OnSelected != null)
        {
            OnSelected(this);
        }

        updateColor();
    }
    
    /// <summary>
    /// Called when the switch has been turned off.
    /// </summary>
    protected void onUnselected()
    {
        updateColor();
    }

    /// <summary>
    /// Called when the coins amount has changed.
    /// </summary>
    /// <param name="coins">Coins.</param>
    protected void onCoinsUpdated(int coins)
    {
        // Refreshes on any coin change; the amount passed in is not used.
        updateData();
    }

    /// <summary>
    /// Called when the data has been added.
    /// </summary>
    /// <param name="data">Data.</param>
    protected override void onAdded(Data data)
    {
        updateData();
    }

    /// <summary>
    /// Called when the data has been changed.
    /// </summary>
    /// <param name="data">Data.</param>
    protected override void onChanged(Data data)
    {
        updateData();
    }

    /// <summary>
    /// Updates the color.
    /// </summary>
    private void updateColor()
    {
        Color color = Highlight.color;
        color.a = Switch.IsSelected ? highlightOriginal : 0.0f;
        Highlight.color = color;
    }

    /// <summary>
    /// Updates the data.
    /// </summary>
    private void updateData()
    {
        Name.text = Data.Name;
        Icon.sprite = Data.Icon;
        Check.enabled = Data.IsEquipped;
        Lock.enabled = !Data.IsBought;

        var color = Icon.color;
        // A locked item shows at half its original alpha, e.g. an original of 1.0 gives 0.5; the
        // name text gets the same colour as the icon.
        color.a = Lock.enabled ? iconOriginal * 0.5f : iconOriginal;
        Icon.color = color;
        Name.color = color;
    }
}
