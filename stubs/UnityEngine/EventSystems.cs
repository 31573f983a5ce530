// Part of the stand-in for the Unity engine: UnityEngine.EventSystems (the base of UI components and the click interface).
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class BaseEventData { }

    // The real one takes an EventSystem; here a click is all there is (left button, one click).
    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0 }
        public InputButton button = InputButton.Left;
        public PointerEventData() { }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        // Active in the hierarchy and enabled.
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }
}
