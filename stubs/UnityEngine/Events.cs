// Part of the stand-in for the Unity engine: UnityEngine.Events (runtime listeners only; no serialized calls).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { if (call != null) listeners.Add(call); }

        // Removes every registration of the same target and method (delegate equality), as Unity does.
        public void RemoveListener(UnityAction call) { listeners.RemoveAll(l => l.Equals(call)); }

        // Listeners run in the order they were added; changes made during the call apply from the next one.
        public void Invoke()
        {
            foreach (var listener in listeners.ToArray()) listener();
        }
    }
}
