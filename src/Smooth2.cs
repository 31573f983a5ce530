using UnityEngine;

/// <summary>
/// Same easing as Smooth for a Vector2: speed is lerped toward the gap, applied, then lerped toward
/// zero.
/// </summary>
public class Smooth2 {
    private Vector2 speed = Vector2.zero;

    public Vector2 Calc(Vector2 target, Vector2 current, float time) {
        float t = Mathf.Clamp(time, 0.001f, 1f);
        Vector2 change = target - current;

        speed = Vector2.Lerp(speed, change, t);
        current += speed * t;
        speed = Vector2.Lerp(speed, Vector2.zero, t);
        return current;
    }
}
