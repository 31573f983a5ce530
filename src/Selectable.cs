/*
 * Base for selectable UI items: it counts as interactable when no Unity Selectable is assigned or
 * when the assigned one is interactable.
 */
using UnityEngine;

public abstract class Selectable : MonoBehaviour {
    [SerializeField]
    protected UnityEngine.UI.Selectable selectable;

	public bool IsInteractable {
		get { return selectable == null || selectable.IsInteractable(); }
	}

	public bool IsSelected {
		get;
		protected set;
	}

	public System.Action OnSelected;

	public System.Action OnUnselected;
}
