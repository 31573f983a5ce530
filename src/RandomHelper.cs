using UnityEngine;

/// <summary>
/// Y draws for what a run shows (ring colours and holes, the camera pulses), X for the jitter of
/// the menus.
/// </summary>
public class RandomHelper
{
	public static readonly RandomHelper X = new RandomHelper();
	public static readonly RandomHelper Y = new RandomHelper();

	/// <summary>
	/// A value from min up to max; min may be the larger one, e.g. Range(-0.4f, -0.6f) gives values
	/// between -0.6 and -0.4.
	/// </summary>
	public float Range(float min, float max)
	{
		return Random.Range(min, max);
	}
}
