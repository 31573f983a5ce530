using UnityEngine;

/// <summary>
/// Plain enum holder, not a MonoBehaviour.
/// </summary>
public class OWN
{

  public enum ATTRIBUTE
  {
    BigBoom,
    MoreTime
  } // End Of >> public enum ATTRIBUTE

  
  public enum LEVEL
  {
    Default,
    StarWars,
    Mario
  } // End Of >> public enum LEVEL

  
  public enum INVENTORY
  {
    Cape,
    Hat,
    Stick,
  } // End Of >> public enum INVENTORY

  /// <summary>
  /// Enum values follow declaration order from 0, so new skins should go at the end to keep stored
  /// numbers meaning the same skin.
  /// </summary>
  public enum SKIN
  {
    Default,
    Mario,
    DarthVader,
    Bomberman,
    LukeSkywalker,
    Cyclops,
    SpiderMan,
    Superman,
    Flash,
    GreenLantern,
    Batman,
    IronMan,
    CaptainAmerica,
    Barbarian,
    Dilma,
    Elf,
    Link,
    Orc,
    PewDiePie,
    Death,
    Deadriner
  }
} // End Of >> public class OWN
