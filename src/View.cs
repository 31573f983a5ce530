/*
 * Base view bound to one Data item: assigning Data unhooks the old item and calls its Removed,
 * then hooks the new item and calls its Added. Subclasses redraw in the overrides. The same item
 * is ignored, and null only unbinds.
 */
using UnityEngine;

public abstract class View<T> : MonoBehaviour where T : Data {
	private T data;

	public T Data {
		get { return data; }
		set { update(value); }
	}

	protected virtual void OnDestroy() {
		if (data != null)
			removeListeners();
	}

	protected virtual void onAdded(Data data) { }
	protected virtual void onChanged(Data data) { }
	protected virtual void onRemoved(Data data) { }

	private void update(T data) {
		if (this.data == data)
			return;

		if (this.data != null) {
			// Unhooked first, so this view misses its own onRemoved.
			removeListeners();
			this.data.Removed();
		}
		
		this.data = data;
		
		if (this.data == null)
			return;

		addListeners();
		this.data.Added();
	}

	private void addListeners() {
		data.OnAdded += onAdded;
		data.OnChanged += onChanged;
		data.OnRemoved += onRemoved;
	}

	private void removeListeners() {
		data.OnAdded -= onAdded;
		data.OnChanged -= onChanged;
		data.OnRemoved -= onRemoved;
	}
}
