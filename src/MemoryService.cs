/*
 * Frees memory on request: it waits three seconds, unloads unused assets, then runs a garbage
 * collection, ignoring requests while one is pending.
 */
using System;
using System.Collections;
using UnityEngine;

public class MemoryService : Service<MemoryService> {
	private bool isFreeingMemory;
	
	public void FreeMemory() {
		if (isFreeingMemory) {
			return;
		}
		isFreeingMemory = true;
		StartCoroutine(freeMemory());
	}

	protected IEnumerator freeMemory() {
		yield return new WaitForSeconds(3);
		AsyncOperation op = Resources.UnloadUnusedAssets();
		while (!op.isDone) {
			yield return null;
		}
		GC.Collect();
		isFreeingMemory = false;
	}
}
