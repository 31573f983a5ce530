/*
 * Overrides Unity's global fog and ambient light only while this camera renders. Awake seeds the
 * public fields from the current RenderSettings. OnPreRender writes them into RenderSettings just
 * before the camera draws. When IsRestoring is on, OnPreRender first copies the scene's own values
 * into the private fields, so OnPostRender can put them back after the camera finishes. isDirty
 * ties the two callbacks together, so a restore happens only after an apply.
 */
using UnityEngine;



/// <summary>
/// 	Camera efects: Fog, Ambient Color, Light ... etc ...
/// </summary>
/// <remarks>
///     source: http://answers.unity3d.com/questions/242794/render-settings-not-working-in-a-camera-script.html
///     Attach this script to a camera 
/// </remarks>
[RequireComponent(typeof (Camera))]
public class CameraSettings : Service<CameraSettings>
{
    /// <summary>
    /// Snapshot of the scene's RenderSettings, filled only when IsRestoring is on.
    /// </summary>
    private Color fogColor;
    private Color ambientLight;
    private float fogDensity;
    private bool fog;
    /// <summary>
    /// Set by OnPreRender; a restore in OnPostRender runs only while this is set.
    /// </summary>
    private bool isDirty;
    
    public Color FogColor;
    public Color AmbientLight;
    public float FogDensity;
    public bool Fog;
    public bool IsRestoring;

    private void Awake()
    {
        FogColor = RenderSettings.fogColor;
        AmbientLight = RenderSettings.ambientLight;
        FogDensity = RenderSettings.fogDensity;
        Fog = RenderSettings.fog;
    }

    private void OnPreRender()
    {
        if (!enabled)
        {
            return;
        }
        // The snapshot is retaken every frame before the overwrite, so it holds whatever other
        // cameras or scripts left in RenderSettings.
        if (IsRestoring)
        {
            fogColor = RenderSettings.fogColor;
            ambientLight = RenderSettings.ambientLight;
            fogDensity = RenderSettings.fogDensity;
            fog = RenderSettings.fog;
        }
        
        //Apply ambient Color
        RenderSettings.fog = Fog;
        RenderSettings.fogColor = FogColor;
        RenderSettings.fogDensity = FogDensity;
        RenderSettings.ambientLight = AmbientLight;
        isDirty = true;
    }
    
    private void OnPostRender()
    {
        if (isDirty && IsRestoring)
        {
            //Back to "normal"
            RenderSettings.fog = fog;
            RenderSettings.fogColor = fogColor;
            RenderSettings.fogDensity = fogDensity;
            RenderSettings.ambientLight = ambientLight;
            isDirty = false;
        }
    }
}
