// Stand-in for DOTween (DG.Tweening): a small working tween library on the engine stand-in's frames,
// written from the calls in src/. A tween goes from the value at its start to its end value.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad }

    public enum RotateMode { Fast }

    public enum ScrambleMode { None }

    public class Tween
    {
        internal readonly Component target;
        readonly float duration;
        readonly Func<Action<float>> begin;
        Action<float> apply;
        float delay, elapsed;
        bool unscaled;
        Ease ease = Ease.OutQuad;
        TweenCallback complete, update;
        internal bool finished;

        internal Tween(Component target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
        }

        public Tween SetEase(Ease value) { ease = value; return this; }
        public Tween SetDelay(float value) { delay = value; return this; }
        /// <summary>
        /// true runs the tween on unscaled time.
        /// </summary>
        public Tween SetUpdate(bool isIndependentUpdate) { unscaled = isIndependentUpdate; return this; }
        public Tween OnComplete(TweenCallback action) { complete = action; return this; }
        public Tween OnUpdate(TweenCallback action) { update = action; return this; }
        public YieldInstruction WaitForCompletion() => new Completion(this);

        /// <summary>
        /// Advances one frame; true once finished, or killed with its target.
        /// </summary>
        internal bool Step()
        {
            if (finished || !target) return finished = true;
            elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            if (elapsed < delay) return false;
            apply = apply ?? begin();
            float p = duration <= 0 ? 1 : Math.Min(1, (elapsed - delay) / duration);
            apply(ease == Ease.Linear ? p : 1 - (1 - p) * (1 - p));
            update?.Invoke();
            if (p < 1) return false;
            finished = true;
            complete?.Invoke();
            return true;
        }

        class Completion : YieldInstruction
        {
            readonly Tween tween;

            public Completion(Tween tween) { this.tween = tween; }

            internal override bool Done() => tween.finished;
        }
    }

    static class Tweens
    {
        static readonly List<Tween> running = new List<Tween>();

        static Tweens()
        {
            Engine.tick += Update;
            Engine.reset += running.Clear;
        }

        static void Update()
        {
            foreach (var t in running.ToArray())
                if (t.Step()) running.Remove(t);
        }

        internal static Tween To(Component target, float duration, Func<Action<float>> begin)
        {
            var t = new Tween(target, duration, begin);
            running.Add(t);
            return t;
        }

        internal static int Kill(Component target)
        {
            foreach (var t in running) if (t.target == target) t.finished = true;
            return running.RemoveAll(t => t.target == target);
        }

        internal static float Mix(float a, float b, float p) => p >= 1 ? b : a + (b - a) * p;

        /// <summary>
        /// Tweens the given axes only; the others keep what else sets them.
        /// </summary>
        internal static Tween Vector(Transform t, float duration, Func<Vector3> get, Action<Vector3> set, float? x, float? y, float? z) =>
            To(t, duration, () =>
            {
                var a = get();
                return p =>
                {
                    var v = get();
                    set(new Vector3(x == null ? v.x : Mix(a.x, x.Value, p), y == null ? v.y : Mix(a.y, y.Value, p), z == null ? v.z : Mix(a.z, z.Value, p)));
                };
            });

        /// <summary>
        /// Turns the shortest way; the end angles read back as given.
        /// </summary>
        internal static Tween Turn(Transform t, Vector3 end, float duration, bool local) =>
            To(t, duration, () =>
            {
                var a = local ? t.localRotation : t.rotation;
                var b = Quaternion.Euler(end);
                return p =>
                {
                    if (local && p >= 1) t.localEulerAngles = end;
                    else if (local) t.localRotation = Quaternion.Slerp(a, b, p);
                    else t.rotation = Quaternion.Slerp(a, b, p);
                };
            });
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform t, Vector3 endValue, float duration) =>
            Tweens.Vector(t, duration, () => t.position, v => t.position = v, endValue.x, endValue.y, endValue.z);

        public static Tween DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            Tweens.Vector(t, duration, () => t.localPosition, v => t.localPosition = v, endValue.x, endValue.y, endValue.z);

        public static Tween DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false) =>
            Tweens.Vector(t, duration, () => t.localPosition, v => t.localPosition = v, endValue, null, null);

        public static Tween DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) =>
            Tweens.Vector(t, duration, () => t.localPosition, v => t.localPosition = v, null, endValue, null);

        public static Tween DOScale(this Transform t, Vector3 endValue, float duration) =>
            Tweens.Vector(t, duration, () => t.localScale, v => t.localScale = v, endValue.x, endValue.y, endValue.z);

        public static Tween DOScale(this Transform t, float endValue, float duration) => t.DOScale(Vector3.one * endValue, duration);

        public static Tween DOScaleX(this Transform t, float endValue, float duration) =>
            Tweens.Vector(t, duration, () => t.localScale, v => t.localScale = v, endValue, null, null);

        public static Tween DOScaleY(this Transform t, float endValue, float duration) =>
            Tweens.Vector(t, duration, () => t.localScale, v => t.localScale = v, null, endValue, null);

        public static Tween DOScaleZ(this Transform t, float endValue, float duration) =>
            Tweens.Vector(t, duration, () => t.localScale, v => t.localScale = v, null, null, endValue);

        public static Tween DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Tweens.Turn(t, endValue, duration, true);

        public static Tween DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Tweens.Turn(t, endValue, duration, false);

        /// <summary>
        /// Shakes about the start rotation, fading out, and ends on it.
        /// </summary>
        public static Tween DOShakeRotation(this Transform t, float duration, float strength, int vibrato, float randomness) =>
            Tweens.To(t, duration, () =>
            {
                var start = t.localEulerAngles;
                return p =>
                {
                    float s = strength * (1 - p) * (float)Math.Sin(p * vibrato * 2 * Math.PI);
                    t.localEulerAngles = start + new Vector3(s, s, s);
                };
            });

        public static int DOKill(this Component target) => Tweens.Kill(target);
    }

    public static class DOTweenModuleUI
    {
        public static Tween DOFade(this Image image, float endValue, float duration) =>
            Tweens.To(image, duration, () =>
            {
                float a = image.color.a;
                return p =>
                {
                    var c = image.color;
                    c.a = Tweens.Mix(a, endValue, p);
                    image.color = c;
                };
            });

        public static Tween DOFillAmount(this Image image, float endValue, float duration) =>
            Tweens.To(image, duration, () =>
            {
                float a = image.fillAmount;
                return p => image.fillAmount = Tweens.Mix(a, endValue, p);
            });

        /// <summary>
        /// Types endValue out over the duration.
        /// </summary>
        public static Tween DOText(this Text text, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null) =>
            Tweens.To(text, duration, () => p => text.text = endValue.Substring(0, (int)Math.Round(endValue.Length * p)));
    }
}
