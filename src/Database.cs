using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Random = UnityEngine.Random;

/// <summary>
/// Lists filled in the inspector; the stores build one row per entry.
/// </summary>
public class Database : Service<Database> {
	public List<CollectableData> Collectables;
	public List<Map> Maps;
	public List<PurchaseData> Purchases;
	public List<Reward> Rewards;

	// Filled while the game runs: the run's photos, and the promoted games once the server has
	// sent them, after which OnMoregamesReady is raised.
	[NonSerialized]
	public List<PhotoData> Photos = new List<PhotoData>();
	[NonSerialized]
	public List<MoreData> Moregames = new List<MoreData>();
	public Action OnMoregamesReady;

	private void Start() {
		StartCoroutine(getMoregames());
	}

	/// <summary>
	/// Waits for the service, then copies every promo entry as Ad does.
	/// </summary>
	private IEnumerator getMoregames() {
		while (!INTRASERVICE.Ajax_IsReady()) yield return null;
		Dictionary<string, CTE.APP_INFO_STRUCT> app_info = INTRASERVICE.GetAppPromoInfo();
		foreach (CTE.APP_INFO_STRUCT info in app_info.Values) {
			Moregames.Add(new MoreData { Name = info.descr, ImageUrl = info.url_icon, MoreUrl = info.url_site, Id = "velozpromo" });
		}
		if (OnMoregamesReady != null) {
			OnMoregamesReady();
		}
	}
}
