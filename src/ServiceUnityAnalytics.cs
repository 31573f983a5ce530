/*
 * Keeps trigger values in PlayerPrefs and sends them to Unity Analytics as custom events. Each
 * value is stored under a type prefix (INT_, BOO_ or STR_) followed by the ANA.PPref member name.
 * TriggerPool copies one stored value into an in-memory dictionary. TriggerSendPool sends that
 * dictionary as a "Playing" event and then empties it. TriggerSendAll instead reads the INT_ key
 * of every enum member into a "GameOver" event. Init starts the SDK and sets the static ready flag
 * that IsReady reports.
 */
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using System.Collections.Generic;




public class ServiceUnityAnalytics : Service<ServiceUnityAnalytics> {
    /// <summary>
    /// Static, so the ready state is shared by all instances.
    /// </summary>
    static bool unityStatistics_ready = false;
    private string projectId = string.Empty;

    /// <summary>
    /// Keys keep their type prefix, so member X pooled as an int appears as "INT_X".
    /// </summary>
    Dictionary<string, object> trigger_pool = new Dictionary<string, object> ();


    public bool IsReady() {
        return unityStatistics_ready;
    }


    public void  Init(string _projectId) {
        
        projectId = _projectId;
        
        UnityAnalytics.StartSDK (projectId);
        unityStatistics_ready = true;                   /// !!! Start Statistics !!!!
        Debug.Log ("* * * (UnityStatystics) Init ...");
    }
    
    
    // Trigger manipulation ...
    //=========================
    public void TriggerValueAdd(ANA.PPref ppref) {
        // Only increments a key that already exists: a stored 4 becomes 5, while a missing key
        // stays missing. Use the int TriggerValueSet first to create it.
        string key = ppref.ToString();
        if (PlayerPrefs.HasKey("INT_" + key)) {
            PlayerPrefs.SetInt("INT_" + key, PlayerPrefs.GetInt("INT_" + key) + 1);
        }
    }

    public void TriggerValueSet(ANA.PPref ppref, int value) {
        string key = ppref.ToString();
        PlayerPrefs.SetInt("INT_" + key, value);
    }

    /// <summary>
    /// Booleans are stored as ints, 1 for true and 0 for false.
    /// </summary>
    public void TriggerValueSet(ANA.PPref ppref, bool value) {
        string key = ppref.ToString();
        if (value == true) {
            PlayerPrefs.SetInt("BOO_" + key, 1);
        } else {
            PlayerPrefs.SetInt("BOO_" + key, 0);
        }
    }

    public void TriggerValueSet(ANA.PPref ppref, string value) {
        string key = ppref.ToString();
        PlayerPrefs.SetString("STR_" + key, value);
    }
    
    // Trigger Reading ...
    public int TriggerValueGetInt (ANA.PPref ppref) {
        // A missing key logs an error and returns 0, so "unset" and "zero" read the same.
        string key = ppref.ToString();

        if (PlayerPrefs.HasKey("INT_" + key)) {
            return PlayerPrefs.GetInt("INT_" + key);
        } else {
            Debug.LogError ("# # # UnityStatystics) TriggerValueInt 'ppref' NOT FOUND");
            return 0;
        }
    }

    public bool TriggerValueGetBool (ANA.PPref ppref) {
        string key = ppref.ToString();
        
        if (PlayerPrefs.HasKey("BOO_" + key)) {
            // Any stored int other than 1 reads as false.
            if (PlayerPrefs.GetInt("BOO_" + key) == 1) {
                return true;
            } else {
                return false;
            }
        } else {
            Debug.LogError ("# # # UnityStatystics) TriggerValueBool 'ppref' NOT FOUND");
            return false;
        }
    }

    public string TriggerValueGetStr (ANA.PPref ppref) {
        string key = ppref.ToString();
        
        if (PlayerPrefs.HasKey("STR_" + key)) {
            return PlayerPrefs.GetString("STR_" + key);
        } else {
            Debug.LogError ("# # # UnityStatystics) TriggerValueStr 'ppref' NOT FOUND");
            return string.Empty;
        }
    }


    // Trigger Pooling ...
    public void TriggerPool (ANA.PPref ppref) {
        // If the same name exists under several prefixes, STR_ wins over INT_, and INT_ wins over
        // BOO_.
        string key = ppref.ToString();
        if (PlayerPrefs.HasKey("STR_" + key)) {
            key = "STR_" + key;
        } else if (PlayerPrefs.HasKey("INT_" + key)) {
            key = "INT_" + key;
        } else if (PlayerPrefs.HasKey("BOO_" + key)) {
            key = "BOO_" + key;
        } else {
            Debug.LogError ("# # # UnityStatystics) TriggerPool 'ppref' NOT FOUND");
            return;
        }
        // split[0] is always the prefix added above, even when the member name itself contains
        // underscores.
        string[] split = key.Split (new char[]{'_'});
        if (split.Length >= 2) {
            switch (split[0]) {
                case "STR" :
                    this.trigger_pool[key] = PlayerPrefs.GetString (key);
                    break;
                case "BOO" :
                    if (PlayerPrefs.GetInt (key) == 1) {
                        // Booleans go into the pool as the strings "true" and "false", while INT_
                        // values go in as ints.
                        this.trigger_pool[key] = "true";
                    } else {
                        this.trigger_pool[key] = "false";
                    }
                    break;
                case "INT" :
                    this.trigger_pool[key] = PlayerPrefs.GetInt (key);
                    break;
            }
        }
    }


    // POOLED SEND
    public void  TriggerSendPool() {
        UnityAnalytics.CustomEvent ("Playing", this.trigger_pool);
        // Clearing after the send makes each pooled event carry only the values pooled since the
        // last send.
        this.trigger_pool.Clear ();
        Debug.Log ("* * * (UnityStatystics) Send POOLED Custom Data");
    }


    // FULL SEND
    public void  TriggerSendAll() {
        Dictionary<string, object> trig1 = new Dictionary<string, object> ();
        // Only INT_ keys are read, and event keys are the bare member names without the prefix.
        foreach (ANA.PPref ppref in System.Enum.GetValues (typeof(ANA.PPref))) {
            string key = ppref.ToString();
            // A missing key reads as 0.
            int value = PlayerPrefs.GetInt ("INT_" + key);
            trig1.Add (key, value);
        }
        UnityAnalytics.CustomEvent ("GameOver", trig1);
        Debug.Log ("* * * (UnityStatystics) Send ALL Custom Data");
    }


    public void  SendUserInfo ()
    {
        Gender gender = Gender.Female;
        UnityAnalytics.SetUserGender (gender);
        int birthYear = 2014;
        UnityAnalytics.SetUserBirthYear (birthYear);
        Debug.Log ("* * * (UnityStatystics) User Info");
    }


    public void  ValidatePurchase ()
    {
        UnityAnalytics.Transaction ("12345abcde", 0.99m, "USD", null, null);
        Debug.Log ("* * * (UnityStatystics) Validate Purchase");
    }

    public void  SendCustomData_DEBUG_ONLY ()
    {
        int howManyPotions = 5;
        int howManyCoins = 100;
        string currentLevel = "Level_102";
        string eventName = "gameOver";
        Dictionary<string, object> trig1 = new Dictionary<string, object> ();
        trig1.Add ("potions", howManyPotions);
        trig1.Add ("coins", howManyCoins);
        trig1.Add ("activeWeapon", currentLevel);
        UnityAnalytics.CustomEvent (eventName, trig1);
        Debug.Log ("* * * (UnityStatystics) DEBUG_ONLY Send Custom Data");
    }


    public void  SendUserInfo_DEBUG_ONLY ()
    {
        Gender gender = Gender.Female;
        UnityAnalytics.SetUserGender (gender);
        int birthYear = 2014;
        UnityAnalytics.SetUserBirthYear (birthYear);
        Debug.Log ("* * * (UnityStatystics) DEBUG_ONLY User Info");
    }


    public void  ValidatePurchase_DEBUG_ONLY ()
    {
        UnityAnalytics.Transaction ("12345abcde", 0.99m, "USD", null, null);
        Debug.Log ("* * * (UnityStatystics) DEBUG_ONLY Validate Purchase");
    }

}
