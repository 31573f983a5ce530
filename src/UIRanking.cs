/// <summary>
/// Button whose click opens the leaderboard through INTRASERVICE.
/// </summary>
public class UIRanking : UIButton
{
    /* 
     * Services 
     */

    protected override void onClick()
    {
		INTRASERVICE.GameCenter_LeaderboardShow();
    }
}
