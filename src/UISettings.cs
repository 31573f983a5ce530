/*
 * Button that cycles an integer setting through States values, stores it in PlayerPrefs and
 * reports it through OnChanged at Start and on each click. Each frame it spins a Transform at a
 * speed taken from Progression for the current state, ranging from LowSpeed to HighSpeed.
 */
using UnityEngine;
using System;

public class UISettings : UIButton
{
	public Action<int> OnChanged;

	public Transform Rotation;

	public AnimationCurve Progression;

	public float LowSpeed = 10;
	public float HighSpeed = 100;

	public int States = 2;



	private float angle;
	private int state;

	/* 
	 * MonoBehaviour
	 */

    protected override void Awake()
    {
        base.Awake();

        state = PlayerPrefs.GetInt("SettingsValue", 1);
    }

    private void Start()
	{
		if (OnChanged != null)
		{
            OnChanged(state);
		}
	}

	private void Update()
	{
		// Maps state to the 0 to 1 range for the curve; with States 2, state 1 is evaluated at 1.
		// With States 1 the input is not finite, and the next line then ignores the curve.
		float curveValue = Progression.Evaluate((float)state / (States - 1));

		float speed = LowSpeed + ((States > 1) ? (HighSpeed - LowSpeed) * curveValue : 0);

		angle += speed * Time.deltaTime;

 		Quaternion rotationNew = Quaternion.AngleAxis(angle, Vector3.forward);

		// Lerping toward the target angle smooths the turn instead of snapping to it.
		Rotation.localRotation = Quaternion.Lerp(Rotation.localRotation, rotationNew, Time.deltaTime * 5);
	}

	/*
	 * Services
	 */

	protected override void onClick()
	{
        // Wraps back to 0 after the last state; with States 2 the sequence is 0, 1, 0.
        state = (state + 1) % States;

        PlayerPrefs.SetInt("SettingsValue", state);

		if (OnChanged != null)
		{
            OnChanged(state);
		}
    }
}
