/*
 * Once the Ajax service reports ready, Update starts GetImage a single time; it downloads the icon
 * of the promo entry keyed by AppNameExemplo and sets it as this renderer's main texture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GetImageFromURL : MonoBehaviour
{
	bool done = false;
	public string AppNameExemplo;
 
   void Update()
	{
		if (!done && INTRASERVICE.Ajax_IsReady())
		{
			StartCoroutine("GetImage");
			done = true;
		}
	}
   
   IEnumerator GetImage()
   {
		var app_info = INTRASERVICE.GetAppPromoInfo();
		string url = app_info[AppNameExemplo].url_icon;
      WWW www = new WWW(url);
      yield return www;
      Renderer renderer = GetComponent<Renderer>();
      renderer.material.mainTexture = www.texture;
   }
   
}
