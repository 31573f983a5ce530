using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script controls AudioSource component.
/// Everytime that any Button calls its action,
/// an sound FX will play.
/// </summary>

[RequireComponent(typeof(AudioSource))]

public class UIAudioSource : MonoBehaviour
{
    protected AudioSource audioSource;

    [SerializeField] protected Button[] buttons;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();

        if(audioSource.clip == null)
            Debug.LogError("Clip in AudioSource was not set in Editor.");

        // With no buttons assigned, falls back to a Button on this object; if there is none, no
        // sound is hooked up.
        if(buttons.Length == 0)
        {
            Button button = GetComponent<Button>();

            if(button != null)
                buttons = new[] { button };
        }

        // Listeners are added but never removed, so the buttons should not outlive this object.
        for(int i = 0; i < buttons.Length; i++)
            buttons[i].onClick.AddListener(onAction);
    }

    private void onAction()
    {
        audioSource.Play();
    }
}
