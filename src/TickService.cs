/*
 * Runs registered jobs from one Update: Tick counts frames, and a job's Action runs when Tick is a
 * multiple of its Ticks, so 60 means every 60 frames.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TickJob {
	public int Ticks;
	public Action Action;
}

public class TickService : Service<TickService> {
	public uint Tick {
		get;
		private set;
	}

	private readonly List<TickJob> tickJobs = new List<TickJob>();

	private void Start() {
		Tick = 0;
	}

	private void Update() {
		Tick++;
		if (tickJobs.Count == 0) {
			return;
		}
		for (int i = 0; i < tickJobs.Count; i++) {
			// Ticks must not be 0, or the modulo throws.
			if (tickJobs[i].Action != null && Tick % tickJobs[i].Ticks == 0) {
				tickJobs[i].Action();
			}
		}
	}

	public static void Add(TickJob job) {
		TickService.Instance.tickJobs.Add(job);
	}

	public static void Remove(TickJob job) {
		if (Service<TickService>.IsInstanced) {
			TickService.Instance.tickJobs.Remove(job);
		}
	}
}
