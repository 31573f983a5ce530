using UnityEngine;

/// <summary>
/// Same easing as Smooth for a Vector4: speed is lerped toward the gap, applied, then lerped toward
/// zero.
/// </summary>
public class Smooth4 {
    private Vector4 speed = Vector4.zero;

    public Vector4 Calc(Vector4 target, Vector4 current, float time) {
        float t = Mathf.Clamp(time, 0.001f, 1f);
        Vector4 change = target - current;

        speed = Vector4.Lerp(speed, change, t);
        current += speed * t;
        speed = Vector4.Lerp(speed, Vector4.zero, t);
        return current;
    }
}
