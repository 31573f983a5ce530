/*
 * Raises OnChanged when the screen size differs from the last one seen, checked every 60
 * TickService frames. Nothing is checked without a listener, and the stored 0 by 0 start makes the
 * first checked call fire.
 */
using System;
using UnityEngine;

public class TickScreenSize : Service<TickScreenSize> {
	private TickJob job;
	private int screenWidthLast;
	private int screenHeightLast;
	public Action OnChanged;

	private void Awake () {
		job = new TickJob { 
			Action = action, 
			Ticks = 60
		};
		TickService.Add(job);
	}

	private void OnDestroy () {
		TickService.Remove(job);
	}

	private void action() {
		if (OnChanged == null) {
			return;
		}
		if (Screen.width != screenWidthLast || Screen.height != screenHeightLast) {
			screenWidthLast = Screen.width;
			screenHeightLast = Screen.height;
			OnChanged();
		}
	}
}
