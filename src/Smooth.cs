/*
 * Eases a float toward a target, keeping its speed between calls, so use one instance per value.
 */
using UnityEngine;

public class Smooth {
    private float speed = 0;

    public float Calc(float target, float current, float time) {
        float t = Mathf.Clamp(time, 0.001f, 1f);
        float change = target - current;

        speed += (change - speed) * t;
        current += speed * t;
        speed -= speed * t;
        return current;
    }
}
