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
}
