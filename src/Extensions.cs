using System;
using UnityEngine;

using Object = UnityEngine.Object;

public static class Extensions
{
	/// <summary>
	/// Creates a copy of prefab as the last child of parent and returns its T. The copy's Awake
	/// has already run when this returns.
	/// </summary>
	public static T InstantiateInside<T>(this GameObject parent, GameObject prefab, bool worldPositionStays = false) where T : Component
	{
		GameObject instance = (GameObject)Object.Instantiate(prefab);
		instance.transform.SetParent(parent.transform, worldPositionStays);
		return instance.GetComponent<T>();
	}

	/// <summary>
	/// Whether the two values share a flag. It reads the same both ways, so a state can be tested
	/// against a mask or a mask against a state.
	/// </summary>
	public static bool Has(this Enum value, Enum flags)
	{
		return (Convert.ToInt64(value) & Convert.ToInt64(flags)) != 0;
	}

	/// <summary>
	/// Where value sits from min (0) to max (1), e.g. 5.5 from 1 to 10 gives 0.5.
	/// </summary>
	public static float ToUnit(this float value, float min, float max)
	{
		return (value - min) / (max - min);
	}

	/// <summary>
	/// The value at unit from min (0) to max (1), e.g. 0.5 from 0 to 0.8 gives 0.4.
	/// </summary>
	public static float FromUnit(this float unit, float min, float max)
	{
		return min + unit * (max - min);
	}

	public static Color ToAlpha(this Color color, float alpha)
	{
		color.a = alpha;
		return color;
	}

	/// <summary>
	/// Seconds since 1970-01-01 UTC as a UTC date.
	/// </summary>
	public static DateTime ToDateTime(this double seconds)
	{
		return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds);
	}

	/// <summary>
	/// The outermost T on component's object or its parents, e.g. the root canvas's scaler rather
	/// than a nested one's; null when there is none.
	/// </summary>
	public static T GetTopComponentInParent<T>(this Component component) where T : Component
	{
		// The list starts at the object itself and goes up, so the last one is the outermost.
		T[] components = component.GetComponentsInParent<T>();
		if (components.Length == 0)
		{
			return null;
		}
		return components[components.Length - 1];
	}

	/// <summary>
	/// Destroys the children except the first keepFirst and the last keepLast ones.
	/// </summary>
	public static void Clear(this Transform transform, int keepFirst, int keepLast)
	{
		// Goes backward so the indexes left to visit stay the same even if a child leaves at once.
		for (int i = transform.childCount - keepLast - 1; i >= keepFirst; i--)
		{
			Object.Destroy(transform.GetChild(i).gameObject);
		}
	}
}
