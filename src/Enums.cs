using System;

/// <summary>
/// The game's states. Each is its own bit, so an [EnumFlags] field can hold several of them and
/// Has tells whether the current state is among them; 0 is no state.
/// </summary>
[Flags]
public enum GameState
{
	Intro = 1,
	Start = 2,
	MountLevel = 4,
	Tutorial = 8,
	Playing = 16,
	GameOver = 32,
	Continue = 64,
	UnmountLevel = 128,
	End = 256,
	EnterContinue = 512,
	PostContinue = 1024
}

/// <summary>
/// The menu screens. Each is its own bit, so an [EnumFlags] field can name several of them.
/// </summary>
[Flags]
public enum UIScenes
{
	Splash = 1,
	Intro = 2,
	Tutorial = 4,
	Gameplay = 8,
	Continue = 16,
	Gameover = 32,
	Store = 64,
	Skins = 128,
	Moregames = 256,
	Photos = 512
}

public enum FrogState
{
	Idle,
	Jumping
}

public enum TweenState
{
	Begin,
	Tween,
	End
}

/// <summary>
/// The curves EasingHelper.Ease knows; Linear, the default, leaves the value as it is.
/// </summary>
public enum EasingType
{
	Linear,
	EaseOutQuad,
	EaseInOutQuart
}

public enum RewardType
{
	ShareVideo,
	VideoAd,
	SharePhoto,
	Free,
	Rating
}

/// <summary>
/// Dialog shows only the confirm button; Response asks yes or no.
/// </summary>
public enum UIPopupType
{
	Dialog,
	Response
}

public enum GradientOrientation
{
	Horizontal,
	Vertical
}

/// <summary>
/// Where UISwitchPan puts the selected item: the value over 2 is the fraction of the screen width.
/// </summary>
public enum PanAnchor
{
	Left = 0,
	Center = 1,
	Right = 2
}
