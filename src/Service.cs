/*
 * Lazy singleton base: Instance is found through UnityHelper.GetInstance and cached in a static
 * field per T, OnEnable fills it early, and IsInstanced checks without a lookup.
 */
using UnityEngine;

public abstract class Service<T> : MonoBehaviour where T : MonoBehaviour {
    private static T instance;

    public static T Instance {
        get {
            if (instance == null) {
                instance = UnityHelper.GetInstance<T>();
            }
            return instance;
        }
    }

    public static bool IsInstanced {
        get {
            return instance != null;
        }
    }

    public virtual void OnEnable() {
        if (instance == null) {
            instance = UnityHelper.GetInstance<T>();
        }
    }
}
