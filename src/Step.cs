using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One ring of the level, made of eight 45° parts; a missing part is a hole. It turns by Speed
/// degrees a second and eases its scale to Level.StepScales[Order]. From Order 5 on it leaves
/// Level.Steps, shrinks to nothing and is destroyed.
/// </summary>
public class Step : MonoBehaviour
{
	#region User interface
	public Image[] Parts;
	[HideInInspector]
	public int Order;
	[HideInInspector]
	public int Chance;
	[HideInInspector]
	public int StepIndex;
	[HideInInspector]
	public float Speed;
	[HideInInspector]
	public float Scale;
	[HideInInspector]
	public Color Color;
	[HideInInspector]
	public bool IsContinued;
	#endregion
	#region Properties
	private float scaleSpeed = 8f;
	private bool isWhole;
	private bool isLeaving;
	#endregion
	#region Monobehaviour methods / events
	private void Start()
	{
		// Level sets the fields right after creating the ring, so the holes and the tint are
		// chosen here and not in Awake. Scale is kept: a ring may start small and grow in.
		for (int i = 0; i < this.Parts.Length; i++)
		{
			this.Parts[i].color = this.Color;
			// Each part is there Chance times in 10: Chance 10 gives a whole ring, 8 a hole in
			// about every fifth part.
			bool isPresent = this.IsContinued || this.Chance >= 10 || RandomHelper.Y.Range(0f, 10f) < this.Chance;
			this.Parts[i].gameObject.SetActive(isPresent);
		}
		this.isWhole = this.IsContinued;
		this.transform.localScale = new Vector3(this.Scale, this.Scale, this.Scale);
	}
	private void Update()
	{
		// The ring the player continues on is closed, so the player cannot fall through it again.
		if (this.IsContinued && !this.isWhole)
		{
			this.isWhole = true;
			for (int i = 0; i < this.Parts.Length; i++)
			{
				this.Parts[i].gameObject.SetActive(true);
			}
		}

		this.transform.Rotate(Vector3.forward, this.Speed * Time.deltaTime);

		float target;
		if (this.Order >= 5)
		{
			// Leaves the list at once, so Level counts only the five rings in play.
			if (!this.isLeaving)
			{
				this.isLeaving = true;
				Service<Level>.Instance.Steps.Remove(this);
			}
			target = 0f;
		}
		else
		{
			target = Service<Level>.Instance.StepScales[this.Order];
		}
		this.Scale += (target - this.Scale) * Mathf.Clamp01(Time.deltaTime * this.scaleSpeed);
		this.transform.localScale = new Vector3(this.Scale, this.Scale, this.Scale);

		if (this.isLeaving && this.Scale < 0.01f)
		{
			Destroy(this.gameObject);
		}
	}
	#endregion
}
