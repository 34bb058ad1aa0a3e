// Stand-in for DOTween: DOScale, DORotate and DOLocalMoveZ on a Transform, tweened frame by frame by a
// hidden object that survives scene loads, on scaled time unless SetUpdate(true).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { OutQuad, Linear }

    public class Tweener
    {
        private readonly Transform target;
        private readonly Func<Vector3> getter;
        private readonly Action<Vector3> setter;
        private readonly Vector3 to;
        private readonly float duration;
        private Vector3 from;
        private float elapsed;
        private bool started;
        private bool independentUpdate;
        private Ease ease = Ease.OutQuad;

        internal Tweener(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3 to, float duration)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.to = to;
            this.duration = duration;
            TweenRunner.Add(this);
        }

        /// <summary>true: runs on unscaled time, so it goes on while Time.timeScale is 0.</summary>
        public Tweener SetUpdate(bool isIndependentUpdate) { independentUpdate = isIndependentUpdate; return this; }
        public Tweener SetEase(Ease ease) { this.ease = ease; return this; }

        /// <summary>False once finished, or when its target is gone.</summary>
        internal bool Step()
        {
            if (target == null) return false;
            if (!started) { started = true; from = getter(); }
            elapsed += independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
            float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
            setter(Vector3.Lerp(from, to, ease == Ease.Linear ? t : t * (2 - t)));
            return t < 1;
        }
    }

    internal class TweenRunner : MonoBehaviour
    {
        private static TweenRunner runner;
        private static readonly List<Tweener> tweens = new List<Tweener>();

        internal static void Add(Tweener tween)
        {
            if (runner == null)
            {
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideAndDontSave;
                DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            tweens.Add(tween);
        }

        void Update() { tweens.RemoveAll(t => !t.Step()); }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            // This rotates localRotation, while DOTween's DORotate tweens the world rotation. It
            // also lerps each Euler angle separately, so 350 to 10 degrees swings back through 180
            // instead of taking the short 20-degree path.
            return new Tweener(target, () => target.localRotation.eulerAngles, v => target.localRotation = Quaternion.Euler(v), endValue, duration);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration)
        {
            Vector3 p = target.localPosition;
            // x and y are fixed when the tween is made and written back each frame. DOTween's
            // DOLocalMoveZ moves only z.
            return new Tweener(target, () => target.localPosition, v => target.localPosition = v, new Vector3(p.x, p.y, endValue), duration);
        }
    }
}
