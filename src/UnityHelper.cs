using System.Collections;
using UnityEngine;

public static class UnityHelper
{
	/// <summary>
	/// The active instance of T in the scene, or null when there is none; it never creates one,
	/// so callers can tell that a service was not set in the scene.
	/// </summary>
	public static T GetInstance<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}

	/// <summary>
	/// Starts a request: a GET without a form, a POST with one.
	/// </summary>
	public static WWW OpenURL(string url, WWWForm form)
	{
		if (form == null)
		{
			return new WWW(url);
		}
		return new WWW(url, form);
	}

	/// <summary>
	/// Reads the whole screen into a texture at the end of the frame, once it is drawn, and hands it on.
	/// </summary>
	public static IEnumerator ReadScreen(System.Action<Texture2D> onRead)
	{
		yield return new WaitForEndOfFrame();
		Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
		texture.Apply(false);
		onRead(texture);
	}
}
