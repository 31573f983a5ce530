/*
 * Jitters a UI element around its starting anchored position. After a random wait in the Times
 * range it picks a new random angle. Every frame it places the element on the ellipse with radii
 * Distance at that angle, jumping to the new point without easing. For example, angle 0 with
 * Distance (3, 3) puts it 3 units right of its start.
 */
using UnityEngine;

public class PositionPerturbator : MonoBehaviour
{
	#region User interface
	public Vector2 Times = new Vector2(0.2f, 1);
	public Vector2 Distance = new Vector2(3f, 3f);
	#endregion
	#region Properties
	private RectTransform rectTransform;
	private Vector3 position;
	private Vector2 startPosition;
	private float angle;
    private float timer;
	#endregion
	#region Monobehaviour methods / events
	private void Start()
	{
        this.rectTransform = transform as RectTransform;
		this.startPosition = this.rectTransform.anchoredPosition;
		this.position = Vector3.zero;
		this.angle = 0f;
	}
	private void Update()
	{
		// A zero timer means no wait is running, so a new wait is drawn. On the first frame the
		// angle is therefore still 0.
		if(this.timer == 0f)
		{
            this.timer = RandomHelper.X.Range(this.Times.x, this.Times.y);
		}
        this.timer -= Time.deltaTime;
		if(this.timer <= 0f)
		{
            this.timer = 0f;
			this.angle = RandomHelper.X.Range(-Mathf.PI, Mathf.PI);
		}
        this.position.x = Mathf.Cos(this.angle) * this.Distance.x + this.startPosition.x;
        this.position.y = Mathf.Sin(this.angle) * this.Distance.y + this.startPosition.y;

        this.rectTransform.anchoredPosition = this.position;
    }
    #endregion
}
