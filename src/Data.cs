/*
 * Base record with an Id and Created and Modified times; Added, Changed and Removed raise the
 * matching callback when one is set, and the callbacks are kept out of serialization.
 */
using System;

[Serializable]
public abstract class Data {
	public string Id = string.Empty;
	public double Created;
	public double Modified;

	[NonSerialized]
	public Action<Data> OnAdded;
	[NonSerialized]
	public Action<Data> OnChanged;
	[NonSerialized]
	public Action<Data> OnRemoved;

	public void Added() {
		if (OnAdded != null) {
			OnAdded(this);
		}
	}

	public void Changed() {
		if (OnChanged != null) {
			OnChanged(this);
		}
	}

	public void Removed() {
		if (OnRemoved != null) {
			OnRemoved(this);
		}
	}

	public override string ToString() {
		return string.Format("Id: {0}, Created: {1}, Modified: {2}", Id, Created.ToDateTime(), Modified.ToDateTime());
	}
}
