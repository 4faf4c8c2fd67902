// Stand-in for the LeanTween tween library: tweens run each frame on scaled time, driven by a hidden
// GameObject of its own, and end on their "to" value.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    class Tween
    {
        internal GameObject target;
        internal Action<float> step;
        internal float time, elapsed;
    }

    static readonly List<Tween> tweens = new List<Tween>();
    static GameObject driver;

    public static void cancel(GameObject gameObject) => tweens.RemoveAll(t => ReferenceEquals(t.target, gameObject));

    /// <summary>
    /// Returns nothing, unlike LeanTween's value, which returns the tween's descriptor so options
    /// such as easing can be chained onto it.
    /// </summary>
    public static void value(GameObject gameObject, Action<float> callback, float from, float to, float time) =>
        Add(gameObject, k => callback(from + (to - from) * k), time);

    public static void value(GameObject gameObject, Action<Color> callback, Color from, Color to, float time) =>
        Add(gameObject, k => callback(new Color(from.r + (to.r - from.r) * k, from.g + (to.g - from.g) * k, from.b + (to.b - from.b) * k, from.a + (to.a - from.a) * k)), time);

    static void Add(GameObject target, Action<float> step, float time)
    {
        if (driver == null)
        {
            driver = new GameObject("LeanTween");
            driver.AddComponent<Driver>();
        }
        tweens.Add(new Tween { target = target, step = step, time = time });
    }

    class Driver : MonoBehaviour
    {
        void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                t.elapsed += Time.deltaTime;
                float k = t.time <= 0 ? 1 : Math.Min(1, t.elapsed / t.time);
                if (t.target != null)
                    t.step(k);
                if (k >= 1 || t.target == null)
                    tweens.Remove(t);
            }
        }
    }
}
