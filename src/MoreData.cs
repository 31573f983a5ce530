using System;

/// <summary>
/// One promoted game: its name, the picture to show and the page a click opens.
/// </summary>
[Serializable]
public class MoreData : Data {
	public string Name;
	public string ImageUrl;
	public string MoreUrl;
}
