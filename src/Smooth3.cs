using UnityEngine;

/// <summary>
/// Same easing as Smooth for a Vector3: speed is lerped toward the gap, applied, then lerped toward
/// zero.
/// </summary>
public class Smooth3 {
    private Vector3 speed = Vector3.zero;

    public Vector3 Calc(Vector3 target, Vector3 current, float time) {
        float t = Mathf.Clamp(time, 0.001f, 1f);
        Vector3 change = target - current;

        speed = Vector3.Lerp(speed, change, t);
        current += speed * t;
        speed = Vector3.Lerp(speed, Vector3.zero, t);
        return current;
    }
}
