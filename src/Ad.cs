/*
 * Drifting promo card for the intro screen. Once the promo service reports ready, a coroutine
 * fills Moregames from the app promo info and calls reset, which picks the next entry, colour,
 * side, size, speed and tilt. Update slides the card down only while the game is in Intro. It
 * shows the Outdoor image on the first move and calls reset again when the card falls below
 * -bound, so the card loops from top to bottom. OnClick sends a redirect stat and opens the site
 * link of the entry on show.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
public class Ad : MonoBehaviour
{
	#region Variables
    private Vector3 position;
    private float speed;
	private float bound = 300f;
    private int side;
    private int outdoorColorIndex;
    private int adIndex;
    public List<MoreData> Moregames = new List<MoreData>();
    public Color[] OutdoorColors;
    public float Distance = 30;
    public float SizeMin = 0.5f;
    public float Speed = 5;
    public float SpeedVariation = 0.2f;
    public float RotationVariation = 12f;
    public Image Outdoor;
    public RawImageLoader Texture;
	#endregion
	#region Monobehaviour methods / events
    private void Start()
    {
        // Hidden until Update first moves the card, so nothing shows before the promo service is
        // ready.
        if (Outdoor.gameObject.activeSelf)
        {
            Outdoor.gameObject.SetActive(false);
        }
        // side starts at 1, so the first reset flips it to -1 and places the card at -Distance.
        // adIndex starts at -1, so that first reset lands on entry 0.
        this.side = 1;
		this.adIndex = -1;
        Texture.IsAlwaysCaching = true;
        StartCoroutine(this.getMoregames());
    }
    private void Update()
    {
        if (Service<Game>.Instance.State == GameState.Intro)
        {
            if (!INTRASERVICE.Ajax_IsReady())
            {
                return;
            }
            this.position.y -= this.speed * Time.deltaTime;
            transform.localPosition = this.position;
            if (!Outdoor.gameObject.activeSelf)
            {
                Outdoor.gameObject.SetActive(true);
            }
            if (this.position.y < -bound)
            {
                this.reset();
            }
        }
    }
    #endregion
    /// <summary>
    /// Waits one frame at a time until the promo service is ready. Each promo entry becomes one
    /// MoreData, and every entry gets the same Id.
    /// </summary>
    private IEnumerator getMoregames()
    {
		while (!INTRASERVICE.Ajax_IsReady()) yield return null;
		Dictionary<string, CTE.APP_INFO_STRUCT> app_info = INTRASERVICE.GetAppPromoInfo ();
		foreach( CTE.APP_INFO_STRUCT info in app_info.Values ) 
		{
			Moregames.Add (new MoreData { Name = info.descr, ImageUrl = info.url_icon, MoreUrl = info.url_site, Id = "velozpromo" });
		}
        this.reset();
    }
    public void OnClick()
	{
		Debug.Log ("Ad");
        INTRASERVICE.Ajax_PromoRedirectStat();
        if (this.Moregames.Count > 0 && !string.IsNullOrEmpty(this.Moregames[this.adIndex].MoreUrl))
		{
            Application.OpenURL(this.Moregames[this.adIndex].MoreUrl);
		}
    }
    private void reset()
    {
		this.adIndex ++;
		if( this.adIndex >= Moregames.Count ) this.adIndex = 0;

        this.outdoorColorIndex++;
        // outdoorColorIndex starts at 0 and is raised before use, so with two or more colours the
        // first card takes colour 1.
        if (this.outdoorColorIndex >= this.OutdoorColors.Length)
        {
            this.outdoorColorIndex = 0;
        }
        this.side = this.side * -1;
        this.position.x = this.Distance * this.side;
        this.position.y = this.bound;
        float scale = UnityEngine.Random.Range(this.SizeMin, 1f);
        transform.localScale = new Vector3(scale, scale, 1f);
        // Example: Speed 5 and SpeedVariation 0.2 give a fall speed between 4 and 6 units per
        // second.
        this.speed = this.Speed * (1f + UnityEngine.Random.Range(-this.SpeedVariation, this.SpeedVariation));
        // Rotate adds to the current tilt, so the angle builds up across loops instead of starting
        // fresh.
        this.Outdoor.transform.Rotate(0f, 0f, UnityEngine.Random.Range(-this.RotationVariation, this.RotationVariation));
        this.Outdoor.color = this.OutdoorColors[this.outdoorColorIndex];
        if (this.Moregames.Count > 0)
        {
            this.Texture.Unload();
            this.Texture.Load(this.Moregames[this.adIndex].ImageUrl);
        }
    }
}
