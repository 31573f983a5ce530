/*
 * Randomly jitters a UI element's x and y scale every frame, within 1 ± intensity.
 */
using UnityEngine;

public class ScalePerturbator : MonoBehaviour
{
	#region User interface
    public float Intensity = 0.1f;
    public float ChromaticMultiplier = 10f;
    public bool IsChromaticSynced;
	#endregion
	#region Properties
	private RectTransform rectTransform;
	private Vector3 scale;
	#endregion
	#region Monobehaviour methods / events
	private void Start()
	{
        this.rectTransform = transform as RectTransform;
		this.scale = Vector3.one;
	}
	private void Update()
	{
        // When synced and the post-production perturbator exists, its chromatic offset widens the
        // jitter. For example, 0.1 + 0.025×10 gives 0.35, a scale between 0.65 and 1.35.
        float intensity = (Service<PostProductionPerturbator>.IsInstanced && IsChromaticSynced) ? this.Intensity+Service<PostProductionPerturbator>.Instance.Offset*this.ChromaticMultiplier : this.Intensity;
        this.scale.x = Random.Range(1f-intensity, 1f+intensity);
        this.scale.y = Random.Range(1f-intensity, 1f+intensity);
        this.rectTransform.localScale = this.scale;
    }
    #endregion
}
