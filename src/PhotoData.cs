using System;
using UnityEngine;

/// <summary>
/// A picture of a finished run with its score, offered for sharing at the game over.
/// </summary>
[Serializable]
public class PhotoData : Data {
	public Texture2D Texture;
	public int Score;
}
