using UnityEngine;

/// <summary>
/// Settings of a camera's post-production effect: the colour channels' offset and the vignette
/// strength. PostProductionPerturbator writes them every frame.
/// </summary>
public class PostProduction : MonoBehaviour
{
	public Vector2 ChromaticAberation;
	public float VignettePower;
}
