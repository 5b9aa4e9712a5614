// Small replacement of the GoKit tween plug-in, not GoKit itself: Transform.scaleTo eases the local
// scale to a uniform end value over the duration, advanced by each Engine step.
using UnityEngine;

public class GoTween
{
    internal Transform target;
    internal Vector3 from, to;
    internal float duration, elapsed;
}

public static class GoKitTweenExtensions
{
    public static GoTween scaleTo(this Transform self, float duration, float endValue, bool isRelative = false)
    {
        var t = new GoTween { target = self, from = self.localScale, duration = duration };
        t.to = isRelative ? self.localScale + Vector3.one * endValue : Vector3.one * endValue;
        System.Action<float> step = null;
        step = dt =>
        {
            t.elapsed += dt;
            if (t.target != null) t.target.localScale = Vector3.Lerp(t.from, t.to, duration <= 0 ? 1 : t.elapsed / duration);
            if (t.target == null || t.elapsed >= duration) Engine.stepped -= step;
        };
        Engine.stepped += step;
        return t;
    }
}
