// Stand-in for GoKit (global namespace): position and scale tweens and chains, played frame by frame on the engine stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AbstractGoTween
{
    /// <summary>
    /// This flag is never read in this stub, where a finished tween always stops ticking. GoKit
    /// uses it to decide whether to remove a completed tween.
    /// </summary>
    public bool autoRemoveOnComplete;
    internal float duration, elapsed;
    bool begun;
    Action<AbstractGoTween> onComplete;

    public void setOnCompleteHandler(Action<AbstractGoTween> onComplete) => this.onComplete = onComplete;

    public void play() => Engine.Tick(Step);

    internal virtual void Begin() { }

    internal virtual void Apply(float t) { }

    /// <summary>Advances by dt; false once the tween has ended and its handler fired.</summary>
    internal virtual bool Step(float dt)
    {
        if (!begun)
        {
            begun = true;
            Begin();
        }
        elapsed += dt;
        Apply(duration <= 0 ? 1 : Math.Min(elapsed / duration, 1));
        if (elapsed < duration) return true;
        onComplete?.Invoke(this);
        return false;
    }
}

public class GoTweenConfig
{
    internal Vector3? endPosition, endScale;

    public GoTweenConfig position(Vector3 endValue)
    {
        endPosition = endValue;
        return this;
    }

    public GoTweenConfig scale(float endValue)
    {
        endScale = Vector3.one * endValue;
        return this;
    }
}

public class GoTween : AbstractGoTween
{
    readonly Transform target;
    readonly GoTweenConfig config;
    Vector3 fromPosition, fromScale;

    public GoTween(Transform target, float duration, GoTweenConfig config)
    {
        this.target = target;
        this.duration = duration;
        this.config = config;
    }

    internal override void Begin()
    {
        fromPosition = target.position;
        fromScale = target.localScale;
    }

    internal override void Apply(float t)
    {
        if (config.endPosition is Vector3 p) target.position = fromPosition + (p - fromPosition) * t;
        if (config.endScale is Vector3 s) target.localScale = fromScale + (s - fromScale) * t;
    }
}

public class GoTweenChain : AbstractGoTween
{
    readonly Queue<AbstractGoTween> parts = new Queue<AbstractGoTween>();

    public GoTweenChain append(AbstractGoTween tween)
    {
        parts.Enqueue(tween);
        return this;
    }

    public GoTweenChain appendDelay(float delay) => append(new AbstractGoTween { duration = delay });

    internal override bool Step(float dt)
    {
        for (; parts.Count > 0; dt = 0)
        {
            if (parts.Peek().Step(dt)) return true;
            parts.Dequeue();
        }
        return base.Step(0);
    }
}

public static class GoKitExtensions
{
    public static GoTween positionTo(this Transform self, float duration, Vector3 endValue)
    {
        var tween = new GoTween(self, duration, new GoTweenConfig().position(endValue));
        tween.play();
        return tween;
    }
}
