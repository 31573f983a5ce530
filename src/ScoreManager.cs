/*
 * Tracks the current score, the highscore and, given a friends list, the friend the player is
 * chasing next, raising an event for each change. The friends array is scanned from its end, and
 * the pointer moves toward index 0 as the highscore passes each friend, so it works as if the list
 * ran from highest score to lowest. Past index 0 the player's own entry is reported.
 */
using System;
using UnityEngine;

public class ScoreManager : Service<ScoreManager> {
	private CTE.FACEBOOK_USER myUser;
	private CTE.FACEBOOK_USER[] usersList;
	private int nextFriendIndex;

	public Action<int> OnCurrentScoreUpdate = (int currentScore) => { };
	public Action<int> OnHighscoreUpdate = (int highscore) => { };
	public Action<CTE.FACEBOOK_USER> OnNextFriendUpdate = (CTE.FACEBOOK_USER nextFriend) => { };
	
	public int currentScore {
		get;
		private set;
	}
	public int highscore {
		get;
		private set;
	}

	public void OnHighscoreLoaded(int highscore) {
		this.highscore = highscore;
		OnHighscoreUpdate(this.highscore);
	}

	public void OnFriendsLoaded(CTE.FACEBOOK_USER[] friends) {
		myUser = INTRASERVICE.Facebook_GetUserStruct();
		usersList = friends;
		nextFriendIndex = -1;
		// Picks the highest index whose score beats the highscore, so the highscore should be
		// loaded first. For example, scores [900, 500, 200] with a highscore of 300 give index 1
		// (500), and no match leaves -1.
		for (int i = usersList.Length - 1; i >= 0; i--) {
			if (highscore < usersList[i].Score) {
				nextFriendIndex = i;
				break;
			}
		}
		if (OnNextFriendUpdate != null) {
			OnNextFriendUpdate(GetCurrentFriend());
		}
	}

	public void ResetCurrentScore() {
		currentScore = 0;
		if (OnCurrentScoreUpdate != null) {
			OnCurrentScoreUpdate(currentScore);
		}
	}
	
	public void AddScore(int amount) {
		currentScore += amount;
		if (OnCurrentScoreUpdate != null) {
			OnCurrentScoreUpdate(currentScore);
		}

		if (currentScore > highscore) {
			highscore = currentScore;
			myUser.Score = highscore;
			if (OnHighscoreUpdate != null) {
				OnHighscoreUpdate(highscore);
			}
			// Moves at most one step per call. With [900, 500] at index 1, reaching 950 moves to
			// index 0 (900), and the next higher score moves to myUser.
			if (usersList != null && nextFriendIndex > -1 && highscore > usersList[nextFriendIndex].Score) {
				nextFriendIndex--;
				if (nextFriendIndex >= 0) {
					if (OnNextFriendUpdate != null) {
						OnNextFriendUpdate(usersList[nextFriendIndex]);
					}
				} else {
					if (OnNextFriendUpdate != null) {
						OnNextFriendUpdate(myUser);
					}
				}
			}
		}
	}

	public void SaveHighscore() {
		INTRASERVICE.Facebook_SaveScore(highscore);
		myUser = INTRASERVICE.Facebook_GetUserStruct();
		if (OnNextFriendUpdate != null) {
			OnNextFriendUpdate(myUser);
		}
	}

	public CTE.FACEBOOK_USER GetCurrentFriend() {
		if (usersList != null) {
			if (nextFriendIndex >= 0) {
				return usersList[nextFriendIndex];
			}
			return myUser;
		}
		return new CTE.FACEBOOK_USER();
	}
}
