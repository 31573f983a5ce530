using System;
using System.Collections.Generic;
using UnityEngine;

using Random = UnityEngine.Random;

/// <summary>
/// Lists filled in the inspector; the stores build one row per entry.
/// </summary>
public class Database : Service<Database> {
	public List<Collectable> Collectables;
	public List<Map> Maps;
	public List<Purchase> Purchases;
}
