using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of a text that can be highlighted: set isHighlighting and the text swells once and
/// settles back, then the flag clears itself.
/// </summary>
public class UI : MonoBehaviour
{
	#region Properties
	protected Text text;
	protected bool isHighlighting;
	private Vector3 scaleOriginal;
	private float timer;
	private float highlightTime = 0.5f;
	private float highlightScale = 1.5f;
	#endregion
	#region Monobehaviour methods / events
	public virtual void Start()
	{
		this.text = this.GetComponent<Text>();
		this.scaleOriginal = this.transform.localScale;
	}
	public virtual void Update()
	{
		if (!this.isHighlighting)
		{
			return;
		}
		this.timer += Time.deltaTime;
		if (this.timer < this.highlightTime)
		{
			// Half a sine over highlightTime: up to highlightScale at the middle and back.
			float pulse = Mathf.Sin(Mathf.PI * this.timer / this.highlightTime);
			this.transform.localScale = this.scaleOriginal * (1f + (this.highlightScale - 1f) * pulse);
		}
		else
		{
			this.timer = 0f;
			this.transform.localScale = this.scaleOriginal;
			this.isHighlighting = false;
		}
	}
	#endregion
}
