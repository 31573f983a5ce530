using UnityEngine;

/// <summary>
/// Setting of a camera's chromatic aberration effect: how far the colour channels are shifted
/// apart. ChromaticPerturbator writes it every frame.
/// </summary>
public class ChromaticAberration : MonoBehaviour
{
	public Vector2 ChromaticAberation;
}
