/*
 * Splash step that moves to Intro. If a Facebook connection is flagged in PlayerPrefs, it starts a
 * login and switches on either the finish or the cancel event; otherwise it switches after half a
 * second.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UISplash : MonoBehaviour
{
	/* 
	 * MonoBehaviour
	 */

	private IEnumerator Start()
	{
	    if (PlayerPrefs.GetInt("FacebookConnected", 0) == 1)
        {
            INTRASERVICE.Facebook_OnConnectionFinished += next;
            INTRASERVICE.Facebook_OnConnectionCancelled += next;

            INTRASERVICE.Facebook_Login();
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            next();
        }
	}

	private void next()
	{
        Service<UIScene>.Instance.Scene = UIScenes.Intro;
	}
}
