// Stand-in for DOTween (DG.Tweening): the Do* shortcuts that src/ calls create tweens that really move,
// rotate, scale, fade, fill, colour, resize and type text over their duration with the chosen ease
// (standard easing formulas), with SetDelay, SetLoops (Restart, Yoyo, Incremental) and DOKill. The
// player loop advances them in scaled time; a zero duration applies at once. DOTweenPath moves its
// transform along its waypoints.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens are kept in one list by TweenManager and advanced each update. A shortcut reads its
    /// start value on the first advance after any delay. It then applies the eased position, plus
    /// the loop count for Incremental loops. DOKill removes the target's tweens.
    /// </summary>
    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad, OutBounce, OutElastic, InOutQuint }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum ScrambleMode { None }

    public class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool killed;
        /// <summary> Captures the start value when the tween starts; returns the setter by loop and eased position. </summary>
        internal Func<Action<int, float>> setup;
        Action<int, float> apply;

        /// <summary> Advances the tween; false once it has finished. </summary>
        internal bool Advance(float dt)
        {
            if (killed || target is UnityEngine.Object o && !o) return false;
            if (delay > 0)
            {
                delay -= dt;
                if (delay > 0) return true;
                dt = -delay;
                delay = 0;
            }
            apply ??= setup();
            elapsed += dt;
            if (duration <= 0)
            {
                apply(0, 1);
                return false;
            }
            int loop = (int)(elapsed / duration);
            bool done = loops >= 0 && loop >= loops;
            if (done) loop = loops - 1;
            float t = done ? 1 : elapsed / duration - loop;
            bool back = loopType == LoopType.Yoyo && loop % 2 == 1;
            apply(loopType == LoopType.Incremental ? loop : 0, Eval(ease, back ? 1 - t : t));
            return !done;
        }

        static float Eval(Ease e, float t)
        {
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - (float)Math.Pow(-2 * t + 2, 2) / 2;
                case Ease.OutBounce: return Bounce(t);
                case Ease.OutElastic:
                    if (t <= 0 || t >= 1) return t;
                    return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
                case Ease.InOutQuint: return t < 0.5f ? 16 * t * t * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 5) / 2;
                default: return 1 - (1 - t) * (1 - t);
            }
        }

        static float Bounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) return n * (t -= 1.5f / d) * t + 0.75f;
            if (t < 2.5 / d) return n * (t -= 2.25f / d) * t + 0.9375f;
            return n * (t -= 2.625f / d) * t + 0.984375f;
        }
    }

    public class Tweener : Tween { }

    public static class TweenManager
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static void Update(float dt)
        {
            foreach (Tween t in tweens.ToList())
                if (!t.Advance(dt)) tweens.Remove(t);
        }

        /// <summary> A tween from the current value to the end; a zero duration applies at once. </summary>
        internal static Tweener To<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            var t = new Tweener
            {
                target = target,
                duration = duration,
                setup = () =>
                {
                    T start = get();
                    return (loop, e) => set(lerp(start, end, loop + e));
                }
            };
            // A zero-duration tween is applied during this call and is never listed. SetDelay,
            // SetLoops or DOKill chained after it therefore change nothing. DOTween instead still
            // honours a delay set on such a tween.
            if (duration > 0 || t.Advance(0)) tweens.Add(t);
            return t;
        }

        internal static Tweener Vector(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) =>
            To(target, get, set, end, duration, Vector3.LerpUnclamped);

        internal static Tweener Float(object target, Func<float> get, Action<float> set, float end, float duration) =>
            To(target, get, set, end, duration, (a, b, e) => a + (b - a) * e);

        /// <summary> Euler angles, each turned the short way round from the start. </summary>
        internal static Tweener Euler(object target, Func<Quaternion> get, Action<Quaternion> set, Vector3 end, float duration) =>
            To(target, () => get().eulerAngles, v => set(Quaternion.Euler(v)), end, duration, (a, b, e) =>
            {
                Vector3 d = b - a;
                for (int i = 0; i < 3; i++) d[i] = ((d[i] % 360) + 540) % 360 - 180;
                return a + d * e;
            });

        internal static int Kill(object target)
        {
            int n = 0;
            foreach (Tween t in tweens.Where(t => t.target == target).ToList())
            {
                t.killed = true;
                tweens.Remove(t);
                n++;
            }
            return n;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// Snapping is ignored in these shortcuts. DOTween would round the values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 end, float duration, bool snapping = false) =>
            TweenManager.Vector(t, () => t.position, v => t.position = v, end, duration);
        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration, bool snapping = false) =>
            TweenManager.Vector(t, () => t.localPosition, v => t.localPosition = v, end, duration);
        /// <summary>
        /// The rotate mode is ignored, so every rotation takes the short way round. In DOTween,
        /// FastBeyond360 and the AxisAdd modes can turn further or relative to the current
        /// rotation.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) =>
            TweenManager.Euler(t, () => t.rotation, q => t.rotation = q, end, duration);
        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) =>
            TweenManager.Euler(t, () => t.localRotation, q => t.localRotation = q, end, duration);
        public static Tweener DOScale(this Transform t, Vector3 end, float duration) =>
            TweenManager.Vector(t, () => t.localScale, v => t.localScale = v, end, duration);
        public static Tweener DOScale(this Transform t, float end, float duration) => t.DOScale(new Vector3(end, end, end), duration);
        /// <summary>
        /// The complete argument is ignored, so tweens stop where they are. DOTween jumps them to
        /// their end values first when it is true.
        /// </summary>
        public static int DOKill(this Component c, bool complete = false) => TweenManager.Kill(c);

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 end, float duration, bool snapping = false) =>
            TweenManager.Vector(t, () => t.anchoredPosition, v => t.anchoredPosition = v, end, duration);
        public static Tweener DOSizeDelta(this RectTransform t, Vector2 end, float duration, bool snapping = false) =>
            TweenManager.Vector(t, () => t.sizeDelta, v => t.sizeDelta = v, end, duration);

        public static Tweener DOFade(this CanvasGroup g, float end, float duration) =>
            TweenManager.Float(g, () => g.alpha, a => g.alpha = a, end, duration);
        public static Tweener DOFade(this Graphic g, float end, float duration) =>
            TweenManager.Float(g, () => g.color.a, a => g.color = new Color(g.color.r, g.color.g, g.color.b, a), end, duration);
        public static Tweener DOColor(this Graphic g, Color end, float duration) =>
            TweenManager.To(g, () => g.color, c => g.color = c, end, duration, Color.LerpUnclamped);
        public static Tweener DOFillAmount(this Image i, float end, float duration) =>
            TweenManager.Float(i, () => i.fillAmount, f => i.fillAmount = f, end, duration);

        /// <summary> Types the new text in, one more character as the tween goes on. </summary>
        public static Tweener DOText(this Text t, string end, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null) =>
            TweenManager.To(t, () => t.text, s => t.text = s, end, duration, (a, b, e) =>
            {
                // richTextEnabled and the scramble arguments are ignored. Rich-text tags are typed
                // out character by character like any other text.
                int n = (int)Math.Round(Math.Clamp(e, 0, 1) * b.Length);
                return b.Substring(0, n) + (a.Length > n ? a.Substring(n) : "");
            });
    }

    /// <summary> A path set up in the scene: DOPlay moves the transform through the waypoints. </summary>
    public class DOTweenPath : MonoBehaviour
    {
        public List<Vector3> wps = new List<Vector3>();
        public float duration = 1;
        public Ease easeType = Ease.Linear;
        public bool isLocal;

        public void DOPlay()
        {
            Transform t = transform;
            TweenManager.To(t, () => isLocal ? t.localPosition : t.position, p => { if (isLocal) t.localPosition = p; else t.position = p; },
                wps.LastOrDefault(), duration, (start, end, e) => PointAt(start, Math.Clamp(e, 0, 1))).SetEase(easeType);
        }

        /// <summary>
        /// Position along straight segments from the start through each waypoint, timed by length.
        /// With the start at 0 and waypoints at 1 and 3, e = 0.5 gives 1.5. DOTween's paths can
        /// also be curved.
        /// </summary>
        Vector3 PointAt(Vector3 start, float e)
        {
            var pts = new List<Vector3> { start };
            pts.AddRange(wps);
            float total = 0;
            for (int i = 1; i < pts.Count; i++) total += (pts[i] - pts[i - 1]).magnitude;
            float left = e * total;
            for (int i = 1; i < pts.Count; i++)
            {
                float seg = (pts[i] - pts[i - 1]).magnitude;
                if (left <= seg && seg > 0) return Vector3.LerpUnclamped(pts[i - 1], pts[i], left / seg);
                left -= seg;
            }
            return pts.Last();
        }
    }
}
