using System;

/// <summary>
/// A reward UIReward may offer after a run: the higher its Weight against the others', the more
/// often it is drawn.
/// </summary>
[Serializable]
public class Reward {
	public RewardType Type;
	public float Weight;
	public int Coins;
	public string Message;
}
