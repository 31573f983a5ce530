/*
 * Shows the CoinsManager coin count in a Text, updating it through OnCoinsUpdated and again on
 * every enable.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script controls beheavour of
/// the UI coins score.
/// </summary>

public class UICoins : MonoBehaviour
{
    [SerializeField] protected Text coins;

    private void Awake()
    {
        if(coins == null)
            coins = GetComponent<Text>();

        if(coins != null)
            Service<CoinsManager>.Instance.OnCoinsUpdated += UpdateValue;
        else
            Debug.LogError("Coins was not set in Editor.");
    }

    private void OnEnable()
    {
        UpdateValue(Service<CoinsManager>.Instance.coinsAmount);
    }

    public void UpdateValue(int value)
    {
        // The Text is written only when its string differs from the new value.
        if(coins.text != value.ToString())
            coins.text = value.ToString();
    }
}
