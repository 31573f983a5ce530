/*
 * Keeps the player's cash balance in PlayerPrefs under a single key. Reads and writes go straight
 * to storage. A value received from the server, with its single quotes stripped, overwrites the
 * balance when it parses as an integer.
 */
using UnityEngine;

public class ServiceCash : Service<ServiceCash>
{

    public bool IsReady()
    {
        return (true);
    }

    public void Init(string facebook_id)
    {
        Debug.Log("* * * (Cash) Init ...");
    }

    public int GetAppAmount()
    {
        Debug.Log("* * * (Cash) Init ...");
        return (PlayerPrefs.GetInt(CTE.PPref.Int_Cash.ToString()));
    }

    public int SetAppAmount(int value)
    {
        Debug.Log("* * * (Cash) Init ...");
        PlayerPrefs.SetInt(CTE.PPref.Int_Cash.ToString(), value);
        return (value);
    }

    public void CompareCashWithServer(string rx_value)
    {
        // ADJUST cash value
        rx_value = rx_value.Trim('\'');
        int reedeem = 0;
        // A value that fails to parse leaves the stored cash unchanged. For example, "'250'" trims
        // to "250" and is stored as 250, while "'abc'" stores nothing and logs 0.
        if (int.TryParse(rx_value, out reedeem))
            PlayerPrefs.SetInt(CTE.PPref.Int_Cash.ToString(), reedeem);
        Debug.Log("* * * (ServiceCash) REEDEM 'CASH' value: (" + rx_value + ")" + reedeem.ToString());
    }
}
