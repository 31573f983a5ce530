/*
 * Holds the game's fixed configuration: ad-network and analytics identifiers as constants, the app
 * name and version as static fields, and enums for achievements, leaderboards and in-app purchase
 * items.
 */
using UnityEngine;


public  class KEY : MonoBehaviour
{
  public const string UnityAds_Key = "UNITY_ADS_GAME_ID";
  
  public const string VungleApID_IOs = "666";
  public const string VungleApID_Android = "666";
  public const string VungleApID_WP8 = "666";

  public const string RevMobID_IOs = "666";
  public const string RevMobID_Android = "666";
  
	public static string appName = "CRUEL_JUMP";
	public static string appVersion = "1.0";
	
  
  public const string UnityStatistics_projectId = "UNITY_ANALYTICS_PROJECT_ID";

  /// <summary>
  /// Explicit values keep each achievement's number fixed even if entries are reordered.
  /// </summary>
  public enum GameCenter_Achievements_Itens
  {
    Achv_10_SINGLE       = 0,
    Achv_15_SINGLE        = 1,
    Achv_20_SINGLE      = 2,

    Achv_10_MATCH      = 3,
    Achv_50_MATCH      = 4,
    Achv_100_MATCH     = 5
  }

  public enum GameCenter_Leaderboard_Itens
  {
    SCORE = 0
  }

  public enum InAPP_ITEM { none, buy_cash_tier_1, buy_cash_tier_3, buy_cash_tier_6 };
} // End Of >> public class KEY
