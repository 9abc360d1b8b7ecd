// Stand-in for DOTween's settings and control extensions (DG.Tweening.TweenSettingsExtensions, TweenExtensions): the ones the game calls.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// SetEase ignores the ease in this stub, unlike DOTween, which sets it as the tween's
        /// easing.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.sequenced) t.delay = delay;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null && !t.sequenced) t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null) t.independent = isIndependentUpdate;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            if (t != null && !t.sequenced) t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onRewind = action;
            return t;
        }

        /// <summary>Turns the tween into a FROM tween: the target jumps to the given value now and tweens back to where it was.</summary>
        public static Tweener From(this Tweener t)
        {
            if (t != null && t.active && t.makeFrom != null) t.makeFrom();
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t) => s?.Add(s.duration, t, null);
        public static Sequence Join(this Sequence s, Tween t) => s?.Add(s.lastInsert, t, null);
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) => s?.Add(atPosition, t, null);
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) => s?.Add(s.duration, null, callback);
        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback) => s?.Add(atPosition, null, callback);

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s != null && s.active)
            {
                s.lastInsert = s.duration;
                s.duration += interval;
            }
            return s;
        }
    }

    /// <summary>A null or killed tween is ignored quietly, as DOTween does by default.</summary>
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) => t?.DoKill(complete);

        public static bool IsPlaying(this Tween t) => t != null && t.active && t.playing;

        public static void PlayForward(this Tween t)
        {
            if (t == null || !t.active || t.sequenced) return;
            t.isBackwards = false;
            t.playing = !t.ended;
        }

        public static void PlayBackwards(this Tween t)
        {
            if (t == null || !t.active || t.sequenced) return;
            t.isBackwards = true;
            t.playing = !t.AtStart;
        }

        public static void Restart(this Tween t) => t?.DoRestart();
    }
}
