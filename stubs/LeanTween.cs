// Stand-in for LeanTween (tweening): not the real library. Tweens of position, scale and delayed
// calls, with only the members that the scripts call, run each frame on game time by a hidden
// updater behaviour.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class LTDescr
{
    internal GameObject target;
    internal float time, elapsed;
    internal bool started, pingPong, cancelled;
    internal Func<Transform, Vector3> read;
    internal Action<Transform, Vector3> write;
    internal Vector3 from, to;
    internal Func<float, float> ease = t => t;
    internal Action onComplete;

    public LTDescr setLoopPingPong()
    {
        pingPong = true;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setEaseOutQuad()
    {
        ease = t => 1 - (1 - t) * (1 - t);
        return this;
    }

    public LTDescr setEaseOutElastic()
    {
        ease = t => t <= 0 || t >= 1 ? t : MathF.Pow(2, -10 * t) * MathF.Sin((t * 10 - 0.75f) * 2 * MathF.PI / 3) + 1;
        return this;
    }

    /// <summary>
    /// Returns true when the tween is over: at its end, or when its object is gone.
    /// </summary>
    internal bool Update(float deltaTime)
    {
        if (target == null)
            return cancelled = true;
        if (!started)
        {
            started = true;
            from = read == null ? default : read(target.transform);
        }
        elapsed += deltaTime;
        float ratio = time <= 0 || elapsed >= time - 1e-4f ? 1 : elapsed / time, eased = ease(ratio);
        write?.Invoke(target.transform, new Vector3(from.x + (to.x - from.x) * eased, from.y + (to.y - from.y) * eased, from.z + (to.z - from.z) * eased));
        if (ratio < 1)
            return false;
        if (!pingPong)
            return true;
        (from, to) = (to, from);
        elapsed = 0;
        return false;
    }
}

public static class LeanTween
{
    class Updater : MonoBehaviour
    {
        void Update()
        {
            foreach (LTDescr tween in tweens.ToList())
                if (!tween.cancelled && tween.Update(Time.deltaTime))
                {
                    tweens.Remove(tween);
                    if (!tween.cancelled)
                        tween.onComplete?.Invoke();
                }
        }
    }

    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static Updater updater;

    internal static LTDescr Add(GameObject gameObject, float time, Vector3 to, Func<Transform, Vector3> read, Action<Transform, Vector3> write)
    {
        if (updater == null)
        {
            updater = new GameObject("LeanTween").AddComponent<Updater>();
            Object.DontDestroyOnLoad(updater);
        }
        var tween = new LTDescr { target = gameObject, time = time, to = to, read = read, write = write };
        tweens.Add(tween);
        return tween;
    }

    public static LTDescr moveX(GameObject gameObject, float to, float time) =>
        Add(gameObject, time, new Vector3(to, 0), t => t.position, (t, v) => t.position = new Vector3(v.x, t.position.y, t.position.z));

    public static LTDescr moveY(GameObject gameObject, float to, float time) =>
        Add(gameObject, time, new Vector3(0, to), t => t.position, (t, v) => t.position = new Vector3(t.position.x, v.y, t.position.z));

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) =>
        Add(gameObject, time, to, t => t.localScale, (t, v) => t.localScale = v);

    public static LTDescr scaleX(GameObject gameObject, float to, float time) =>
        Add(gameObject, time, new Vector3(to, 0), t => t.localScale, (t, v) => t.localScale = new Vector3(v.x, t.localScale.y, t.localScale.z));

    public static void cancel(GameObject gameObject)
    {
        foreach (LTDescr tween in tweens.Where(t => ReferenceEquals(t.target, gameObject)).ToList())
        {
            tween.cancelled = true;
            tweens.Remove(tween);
        }
    }
}

public static class LeanTweenExtensions
{
    public static LTDescr LeanDelayedCall(this GameObject gameObject, float delayTime, Action callback) =>
        LeanTween.Add(gameObject, delayTime, default, null, null).setOnComplete(callback);
}
