/*
 * Flips a Tween on or off each time a button is clicked. Any missing Tween or Button is taken from
 * the same GameObject, and the listener added in Awake is removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ToggleButton : MonoBehaviour
{
    public Tween Tween;
    public Button Button;

    void Awake()
    {
        if (Tween == null)
        {
            Tween = GetComponent<Tween>();
        }
        if (Tween == null)
        {
            Debug.LogError("Tween was not set in Editor.");
        }
        if (Button == null)
        {
            Button = GetComponent<Button>();
        }
        if (Button == null)
        {
            Debug.LogError("Button was not set in Editor.");
        }
        
        Button.onClick.AddListener(onClick);
    }

    void OnDestroy()
    {
        if (Button != null)
        {
            Button.onClick.RemoveListener(onClick);
        }
    }
    
    void onClick()
    {
        Tween.IsOn = !Tween.IsOn;
    }
}
