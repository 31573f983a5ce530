/*
 * Shows the current score in a Text. It subscribes to the ScoreManager update event in Awake,
 * shows the starting value in Start, and rewrites the text only when the number changes. It also
 * subscribes to UIScene changes and removes that subscription in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScore : MonoBehaviour
{
    [SerializeField] protected Text score;

	/*
	 * MonoBehaviour
	 */

	private void Awake()
	{
        // try to search out the text
        if (score == null)
        {
            score = GetComponent<Text>();
        }

        // check if the text is still null
        if (score != null)
        {
            // Subscribes only when a Text was found, because UpdateValue writes to it.
            Service<ScoreManager>.Instance.OnCurrentScoreUpdate += UpdateValue;
        }
        else
        {
            Debug.LogError("Score was not set in Editor.");
        }

        if (Service<UIScene>.Instance != null)
        {
            Service<UIScene>.Instance.OnChanged += onChanged;
        }
        else
        {
            Debug.LogError("UIScene was not set in Scene.");
        }
	}

	private void OnDestroy()
	{
		// The IsInstanced guard runs the removal only while a UIScene service exists.
		if (Service<UIScene>.IsInstanced)
		{
            Service<UIScene>.Instance.OnChanged -= onChanged;
		}
	}

	private void Start()
	{
		UpdateValue(Service<ScoreManager>.Instance.currentScore);
	}

	/*
	 * Methods
	 */

	public void UpdateValue(int value)
	{
        // Comparing the strings first skips assigning text that is already identical.
        if (score.text != value.ToString())
		{
			score.text = value.ToString();
		}
	}

	private void onChanged(UIScenes scene)
	{
	}
}
