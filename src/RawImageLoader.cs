/*
 * Loads an image from a URL into a RawImage and fades it in. A static pool keyed by URL lets every
 * loader on the same URL share one texture. Load either joins an existing entry by raising its
 * consumer count, or creates a 4x4 placeholder entry and posts a web request. That request's
 * callback, parse, writes the downloaded image into the same texture. Unload gives up the share
 * and destroys the texture once no other consumer remains.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public sealed class RawImageCache
{
    public Texture2D Texture;
    /// <summary>
    /// Counts sharers beyond the first: the loader that creates the entry leaves it at 0, and each
    /// later Load of the same URL adds 1.
    /// </summary>
    public int Consumers;
    
    public RawImageCache()
    {
        Texture = new Texture2D(4, 4, TextureFormat.ARGB32, false);
        Texture.wrapMode = TextureWrapMode.Clamp;
    }
}

public class RawImageLoader : RawImage
{
    protected float alphaOriginal;
    protected float timer;
    
    protected string url = String.Empty;
    protected static Dictionary<string, RawImageCache> pool = new Dictionary<string, RawImageCache>();
    
    public Action OnLoaded;
    public Action OnVisible;
    public float FadeTime = 1.0f;
    public bool IsVerbosing;
    public bool IsAlwaysCaching;
    
    public string Url
    {
        get{ return url; }
        set
        {
            // A URL change during a download is ignored, because parse finds its pool entry by the
            // current url when the response arrives.
            if (IsLoading)
            {
                return;
            }
    
            url = value;
        }
    }
    
    public int PoolCount
    {
        get { return pool.Count; }
    }
    
    public bool IsVisible
    {
        get;
        protected set;
    }
    
    public bool IsLoaded
    {
        // The placeholder is 4x4, so a width above 4 means the download has replaced it with a
        // real image.
        get { return texture != null && texture.width > 4; }
    }
            
    public bool IsLoading
    {
        get;
        protected set;
    }
    
    protected override void Start()
    {
        base.Start();

        alphaOriginal = color.a;
    }
    
    void Update()
    {        
        if (!Application.isPlaying)
        {
            return;
        }
        
        var timerLast = timer;
        
        if (IsLoaded)
        {
            // The timer moves toward 1 while loaded and toward 0 otherwise, at one full fade per
            // FadeTime seconds. With FadeTime 1 at 60 frames a second, it moves about 0.0167 per
            // frame.
            timer += Time.deltaTime / FadeTime;
        }
        else
        {
            timer -= Time.deltaTime / FadeTime;
        }
        
        timer = Mathf.Clamp01(timer);
        
        var alpha = EasingHelper.EaseInOutQuart(0, alphaOriginal, timer);
        
        var tempColor = color;
        tempColor.a = alpha;
        color = tempColor;
        
        IsVisible = timer == 1;
        
        if (IsVisible && timerLast < 1 && OnVisible != null)
        {
            OnVisible();
        }
    }
    
    public void Load(string url = null)
    {
        if (IsLoading || texture != null)
        {
            return;
        }
        
        if (url != null)
        {
            this.url = url;
        }
        
        if (this.url == null || this.url.Length == 0)
        {
            return;
        }
        
        RawImageCache cache;
        if (pool.TryGetValue(this.url, out cache))
        {
            if (IsVerbosing)
            {
                Debug.Log("Texture from pool ("+ cache.Consumers + ") for URL " + this.url);
            }
            
            cache.Consumers++;
        }
        else
        {
            cache = new RawImageCache();
            
            pool.Add(this.url, cache);
    
            Service<WebService>.Instance.Post(this.url, parse, null);
    
            IsLoading = true;
        }
        
        // The texture is assigned at once, before the download finishes, and OnLoaded is raised
        // now rather than when parse completes.
        texture = cache.Texture;

        if (OnLoaded != null)
        {
            OnLoaded();
        }
    }
    
    public void Unload()
    {
        if (IsLoading || texture == null)
        {
            return;
        }
        
        RawImageCache cache;
        if (pool.TryGetValue(url, out cache))
        {
            // Example: three loaders on one URL leave Consumers at 2. The first two Unload calls
            // bring it to 1 and then 0, and only the third destroys the texture and drops the
            // entry, unless IsAlwaysCaching keeps it.
            if (cache.Consumers > 0)
            {
                cache.Consumers--;
            }
            else if (!IsAlwaysCaching)
            {
                if (IsVerbosing)
                {
                    Debug.Log("Texture killed from pool for URL " + url);
                }
                
                Destroy(texture);
                
                pool.Remove(url);
            
                Service<MemoryService>.Instance.FreeMemory();
            }
        }
        
        texture = null;
        
        if (OnLoaded != null)
        {
            OnLoaded();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        
        if (url != null && url.Length > 0)
        {
            pool.Remove(url);
        }
    }
    
    protected void parse(WWW www, WWWForm form)
    {
        if (www != null)
        {
            RawImageCache value;
            if (pool.TryGetValue(url, out value))
            {
                www.LoadImageIntoTexture(value.Texture);
            }
        }
        
        IsLoading = false;
    }
}
