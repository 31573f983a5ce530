using System;

/// <summary>
/// A level entry of the database; nothing reads it yet.
/// </summary>
[Serializable]
public class Map {
}
