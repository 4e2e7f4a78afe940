// Stands in for DOTween: tweens that start from the value they find when they start, follow their
// ease and end exactly at their target, advanced every frame by a component kept across scene loads.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { OutQuad, OutFlash, OutExpo, OutBack }

    public class Tweener
    {
        readonly Func<Action<float>> begin;
        readonly float duration;
        Action<float> apply;
        float elapsed, delay;
        Ease ease = Ease.OutQuad;
        bool paused;

        /// <param name="begin">Reads the start value and returns what sets the value at an eased progress.</param>
        internal Tweener(Func<Action<float>> begin, float duration)
        {
            this.begin = begin;
            this.duration = duration;
            DOTween.Runner().tweens.Add(this);
        }

        public Tweener SetEase(Ease value) { ease = value; return this; }
        public Tweener SetDelay(float seconds) { delay = seconds; return this; }
        public void Pause() => paused = true;
        public void Play() => paused = false;

        /// <returns>Whether the tween is still running.</returns>
        internal bool Step(float dt)
        {
            if (paused) return true;
            elapsed += dt;
            if (elapsed < delay) return true;
            apply ??= begin();
            float t = duration > 0 ? Math.Min(1f, (elapsed - delay) / duration) : 1f;
            apply(t < 1f ? Eval(t) : 1f);
            return t < 1f;
        }

        float Eval(float t)
        {
            switch (ease)
            {
                case Ease.OutExpo:
                    return 1f - MathF.Pow(2f, -10f * t);
                case Ease.OutBack:
                    const float c1 = 1.70158f;
                    return 1f + (c1 + 1f) * MathF.Pow(t - 1f, 3) + c1 * MathF.Pow(t - 1f, 2);
                // OutFlash also lands on this OutQuad curve, whereas in DOTween OutFlash is a
                // separate flashing ease.
                default:
                    return 1f - (1f - t) * (1f - t);
            }
        }

        /// <summary>Exact at p = 1.</summary>
        internal static float Lerp(float a, float b, float p) => (1f - p) * a + p * b;
    }

    class TweenRunner : MonoBehaviour
    {
        internal readonly List<Tweener> tweens = new List<Tweener>();

        void Update()
        {
            foreach (var tween in tweens.ToArray())
                if (!tween.Step(Time.deltaTime)) tweens.Remove(tween);
        }
    }

    public static class DOTween
    {
        static TweenRunner runner;

        internal static TweenRunner Runner()
        {
            if (runner == null || !runner.live)
            {
                var go = new GameObject("[DOTween]");
                runner = go.AddComponent<TweenRunner>();
                Host.Spawn(go);
            }
            return runner;
        }

        public static Tweener To(Action<float> setter, float startValue, float endValue, float duration) =>
            new Tweener(() => p => setter(Tweener.Lerp(startValue, endValue, p)), duration);
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Image target, float endValue, float duration) => new Tweener(() =>
        {
            float from = target.color.a;
            return p => target.color = new Color(target.color.r, target.color.g, target.color.b, Tweener.Lerp(from, endValue, p));
        }, duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) => new Tweener(() =>
        {
            var from = target.localScale;
            return p => target.localScale = new Vector3(Tweener.Lerp(from.x, endValue.x, p),
                Tweener.Lerp(from.y, endValue.y, p), Tweener.Lerp(from.z, endValue.z, p));
        }, duration);
    }
}
