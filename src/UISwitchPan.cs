/*
 * Pans Content horizontally so the item a Switcher selects lands at the chosen anchor of the
 * screen. Each selection sets a target x in canvas units. A coroutine then moves Content each
 * frame by a Speed times deltaTime share of the remaining gap.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UISwitchPan : MonoBehaviour {
	private CanvasScaler canvasScaler;
	private float target;
	private float scale;
	private float distance;
	public Switcher Switcher;
	public RectTransform Content;
	public PanAnchor Anchor;
	public float Speed = 10f;

	private void Awake() {
		if (Switcher == null) {
			Switcher = this.GetComponent<Switcher>();
		}
		if (Switcher == null) {
			Debug.LogError("Switcher was not set in Editor.");
		}
		if (Content == null) {
			Content = this.GetComponent<RectTransform>();
		}
		if (Content == null) {
			Debug.LogError("Content was not set in Editor.");
		}
		
		Switcher.OnSelected += onSelection;
		canvasScaler = this.GetTopComponentInParent<CanvasScaler>();
		scale = canvasScaler.referenceResolution.y / Screen.height;
	}

	private void onSelection(Selectable selectable) {
		// scale turns screen pixels into canvas units by height, and Anchor over 2 picks a share
		// of the width, e.g. Anchor 1 gives the middle.
		float center = Screen.width * scale * ((int)Anchor / 2f);
		target = -(selectable.transform as RectTransform).anchoredPosition.x + center;
		// A pan still running for an earlier selection is stopped, and its last gap forgotten.
		StopAllCoroutines();
		distance = 0;
		StartCoroutine(onCentering());
		
	}

    IEnumerator onCentering() {
        while (true) {
			Vector3 pos = Content.anchoredPosition;
			float gap = target - pos.x;
			float gapLength = Mathf.Abs(gap);
			float distanceLength = Mathf.Abs(distance);
			// Stops within 0.2 units, or when the gap grew since the last frame after an
			// overshoot, so it never oscillates.
			if ((distanceLength > 0.2f && distanceLength < gapLength) || gapLength < 0.2f) {
				distance = 0;
				yield break;
			}
			distance = gap;
            pos.x += gap * Speed * Time.deltaTime;
            Content.anchoredPosition = pos;
            yield return null;
        }
    }
}
