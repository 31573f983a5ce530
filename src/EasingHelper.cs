using UnityEngine;

/// <summary>
/// Easing curves over a progress from 0 to 1. Every curve gives exactly 0 at 0 and 1 at 1, so a
/// tween still ends where it should.
/// </summary>
public static class EasingHelper
{
	public static float Ease(EasingType type, float t)
	{
		if (t <= 0f)
		{
			return 0f;
		}
		if (t >= 1f)
		{
			return 1f;
		}
		// u runs from 1 down to 0, so an Out curve mirrors an In one.
		float u = 1f - t;
		switch (type)
		{
		    case EasingType.EaseOutQuad:
				return 1f - u * u;
		    case EasingType.EaseInOutQuart:
				// Each half is a quartic, meeting at 0.5 at the middle: 8 * 0.5^4 = 0.5.
				return t < 0.5f ? 8f * t * t * t * t : 1f - 8f * u * u * u * u;
		    default:
				return t;
		}
	}

	/// <summary>
	/// The value between start and end at progress t, slow at both ends.
	/// </summary>
	public static float EaseInOutQuart(float start, float end, float t)
	{
		return start + (end - start) * Ease(EasingType.EaseInOutQuart, t);
	}
}
