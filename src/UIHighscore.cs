/*
 * Shows the ScoreManager highscore in a Text, set once at Start and then updated through
 * OnHighscoreUpdate.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script controls beheavour of
/// the user high score.
/// </summary>

public class UIHighscore : MonoBehaviour
{
    [SerializeField] protected Text score;

    private void Awake()
    {
        if(score == null)
            score = GetComponent<Text>();

        if(score != null)
            Service<ScoreManager>.Instance.OnHighscoreUpdate += UpdateValue;
        else
            Debug.LogError("Score was not set in Editor.");
    }

    private void Start()
    {
        UpdateValue(Service<ScoreManager>.Instance.highscore);
    }

    public void UpdateValue(int value)
    {
        // The Text is written only when its string differs from the new value.
        if(score.text != value.ToString())
            score.text = value.ToString();
    }
}
