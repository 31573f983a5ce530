// Analytics triggers kept by ServiceUnityAnalytics.
namespace ANA
{
  /// <summary>
  /// Each name is the trigger's analytics key; its values are kept in PlayerPrefs behind the
  /// INT_, BOO_ or STR_ prefix of their type.
  /// </summary>
  public enum PPref
  {
    InAppAccess,
    StoreAccess,
    StoreContinue,
    RateUsOptions,
    ShareVideo,
    DeadZombiesPerExplosion
  } // End Of >> public enum PPref
} // End Of >> namespace ANA
