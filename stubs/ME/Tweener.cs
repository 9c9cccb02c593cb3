// Stand-in for the ME tweener (ME.Tweener and the global TweenerGlobal): written from the game's calls; not the library's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ME {

    /// <summary>A list of tweens advanced by Update(deltaTime); tweens carry a tag and a group to be removed by.</summary>
    public class Tweener {

        /// <summary>A tag made of two objects; equal when both parts are equal.</summary>
        public class MultiTag {
            public object tag1;
            public object tag2;

            public override bool Equals(object obj) {
                var other = obj as MultiTag;
                return other != null && Equals(this.tag1, other.tag1) && Equals(this.tag2, other.tag2);
            }

            public override int GetHashCode() {
                return (this.tag1 == null ? 0 : this.tag1.GetHashCode()) * 31 + (this.tag2 == null ? 0 : this.tag2.GetHashCode());
            }
        }

        public abstract class TweenBase {
            internal object tagValue;
            internal object groupValue;
            internal bool dead;

            /// <summary>Advances the tween; true once it has finished.</summary>
            internal abstract bool Step(float deltaTime);
            internal abstract void Cancel();
            internal abstract bool TargetLost();
        }

        /// <summary>
        /// The callbacks without the target: in a base class, so that an anonymous method without a parameter
        /// list (delegate { ... }) binds to the typed callbacks of Tween&lt;T&gt; first.
        /// </summary>
        public abstract class TweenCallbacks<TTween> : TweenBase where TTween : TweenCallbacks<TTween> {
            internal Action completeAction;
            internal Action cancelAction;

            public TTween onComplete(Action callback) {
                this.completeAction += callback;
                return (TTween)this;
            }

            public TTween onCancel(Action callback) {
                this.cancelAction += callback;
                return (TTween)this;
            }
        }

        public class Tween<T> : TweenCallbacks<Tween<T>> {

            private readonly T target;
            private readonly float duration;
            private readonly float from;
            private readonly float to;
            private readonly Action<T, float> apply;
            private EaseFunction easeFunction = Ease.Linear;
            private float delayLeft;
            private float elapsed;
            private bool started;
            private bool forward = true;
            private bool isRepeat;
            private bool isReflect;
            private Action<T> beginCallback;
            private Action<T, float> updateCallback;
            private Action<T> completeCallback;
            private Action<T> cancelCallback;

            internal Tween(T target, float duration, float from, float to, Action<T, float> apply) {
                this.target = target;
                this.duration = duration;
                this.from = from;
                this.to = to;
                this.apply = apply;
            }

            public Tween<T> tag(object tag) {
                this.tagValue = tag;
                return this;
            }

            public Tween<T> tag(object tag, object group) {
                this.tagValue = tag;
                this.groupValue = group;
                return this;
            }

            public Tween<T> ease(EaseFunction ease) {
                this.easeFunction = ease ?? Ease.Linear;
                return this;
            }

            public Tween<T> delay(float delay) {
                this.delayLeft = delay;
                return this;
            }

            /// <summary>Plays again from the start every time it ends, until removed.</summary>
            public Tween<T> repeat() {
                this.isRepeat = true;
                return this;
            }

            /// <summary>After reaching the end, plays back to the start.</summary>
            public Tween<T> reflect() {
                this.isReflect = true;
                return this;
            }

            /// <summary>Moves the tween to progress value (0..1 of its duration).</summary>
            public Tween<T> setValue(float value) {
                this.elapsed = Mathf.Clamp01(value) * this.duration;
                return this;
            }

            public Tween<T> onBegin(Action<T> callback) {
                this.beginCallback += callback;
                return this;
            }

            public Tween<T> onUpdate(Action<T, float> callback) {
                this.updateCallback += callback;
                return this;
            }

            public Tween<T> onComplete(Action<T> callback) {
                this.completeCallback += callback;
                return this;
            }

            public Tween<T> onCancel(Action<T> callback) {
                this.cancelCallback += callback;
                return this;
            }

            private void SetValue(float progress) {
                var p = (this.forward == true ? progress : 1f - progress);
                var value = this.easeFunction.interpolate(this.from, this.to - this.from, p);
                if (this.apply != null) this.apply(this.target, value);
                if (this.updateCallback != null) this.updateCallback(this.target, value);
            }

            internal override bool TargetLost() {
                var obj = this.target as UnityEngine.Object;
                return ReferenceEquals(obj, null) == false && obj == null;
            }

            internal override bool Step(float deltaTime) {
                if (this.started == false) {
                    this.delayLeft -= deltaTime;
                    if (this.delayLeft > 0f) return false;
                    deltaTime = -this.delayLeft;
                    this.started = true;
                    if (this.beginCallback != null) this.beginCallback(this.target);
                    if (this.dead == true) return true;
                }

                this.elapsed += deltaTime;
                while (true) {
                    if (this.duration > 0f && this.elapsed < this.duration) {
                        this.SetValue(this.elapsed / this.duration);
                        return false;
                    }
                    // One pass (forward or back) is over.
                    this.SetValue(1f);
                    if (this.dead == true) return true;
                    if (this.isReflect == true && this.forward == true) {
                        this.forward = false;
                    } else if (this.isRepeat == true) {
                        this.forward = true;
                    } else {
                        if (this.completeCallback != null) this.completeCallback(this.target);
                        if (this.completeAction != null) this.completeAction();
                        return true;
                    }
                    if (this.duration <= 0f) return false;
                    this.elapsed -= this.duration;
                }
            }

            internal override void Cancel() {
                if (this.cancelCallback != null) this.cancelCallback(this.target);
                if (this.cancelAction != null) this.cancelAction();
            }

        }

        private readonly List<TweenBase> tweens = new List<TweenBase>();

        public int Count { get { return this.tweens.Count; } }

        public Tween<T> addTween<T>(T obj, float duration, float from = 0f, float to = 1f, Action<T, float> apply = null) {
            var tween = new Tween<T>(obj, duration, from, to, apply);
            this.tweens.Add(tween);
            return tween;
        }

        public void Update(float deltaTime) {
            if (this.tweens.Count == 0) return;
            var list = this.tweens.ToArray();
            foreach (var tween in list) {
                if (tween.dead == true) continue;
                bool finished;
                if (tween.TargetLost() == true) {
                    finished = true;
                } else {
                    try {
                        finished = tween.Step(deltaTime);
                    } catch (Exception e) {
                        Debug.LogException(e);
                        finished = true;
                    }
                }
                if (finished == true) {
                    tween.dead = true;
                    this.tweens.Remove(tween);
                }
            }
        }

        private void RemoveWhere(Predicate<TweenBase> match) {
            var list = this.tweens.FindAll(x => x.dead == false && match(x));
            foreach (var tween in list) {
                tween.dead = true;
                this.tweens.Remove(tween);
            }
            foreach (var tween in list) tween.Cancel();
        }

        public void removeTweens(object tag) {
            this.RemoveWhere(x => Equals(x.tagValue, tag));
        }

        public void removeGroup(object group) {
            this.RemoveWhere(x => Equals(x.groupValue, group));
        }

        public bool hasTag(object tag) {
            return this.tweens.Exists(x => x.dead == false && Equals(x.tagValue, tag));
        }

    }

}

/// <summary>
/// The tweener on a hidden object of the scene: instance runs on real (unscaled) time,
/// gameTimeInstance on game time (Time.deltaTime, stopped by timeScale 0).
/// </summary>
public class TweenerGlobal : MonoBehaviour {

    private static TweenerGlobal realTime;
    private static TweenerGlobal gameTime;

    private readonly ME.Tweener tweener = new ME.Tweener();
    private bool useGameTime;

    private static TweenerGlobal Create(string name, bool useGameTime) {
        var go = new GameObject(name);
        GameObject.DontDestroyOnLoad(go);
        var t = go.AddComponent<TweenerGlobal>();
        t.useGameTime = useGameTime;
        return t;
    }

    public static TweenerGlobal instance {
        get {
            if (realTime == null) realTime = Create("[TweenerGlobal]", false);
            return realTime;
        }
    }

    public static TweenerGlobal gameTimeInstance {
        get {
            if (gameTime == null) gameTime = Create("[TweenerGlobal GameTime]", true);
            return gameTime;
        }
    }

    public static void Count() {
        Debug.Log(string.Format("Tweens: {0} (real time), {1} (game time)", realTime == null ? 0 : realTime.tweener.Count, gameTime == null ? 0 : gameTime.tweener.Count));
    }

    public void Update() {
        this.tweener.Update(this.useGameTime == true ? Time.deltaTime : Time.unscaledDeltaTime);
    }

    public ME.Tweener.Tween<T> addTween<T>(T obj, float duration, float from = 0f, float to = 1f) {
        return this.tweener.addTween(obj, duration, from, to);
    }

    public ME.Tweener.Tween<CanvasGroup> addTweenAlpha(CanvasGroup group, float duration, float from, float to) {
        return this.tweener.addTween(group, duration, from, to, (g, v) => { if (g != null) g.alpha = v; });
    }

    public ME.Tweener.Tween<CanvasGroup> addTweenAlpha(CanvasGroup group, float duration, float to) {
        return this.addTweenAlpha(group, duration, group != null ? group.alpha : 0f, to);
    }

    public ME.Tweener.Tween<UnityEngine.UI.Graphic> addTweenAlpha(UnityEngine.UI.Graphic graphic, float duration, float from, float to) {
        return this.tweener.addTween(graphic, duration, from, to, (g, v) => { if (g != null) { var c = g.color; c.a = v; g.color = c; } });
    }

    public ME.Tweener.Tween<UnityEngine.UI.Graphic> addTweenAlpha(UnityEngine.UI.Graphic graphic, float duration, float to) {
        return this.addTweenAlpha(graphic, duration, graphic != null ? graphic.color.a : 0f, to);
    }

    public ME.Tweener.Tween<SpriteRenderer> addTweenAlpha(SpriteRenderer renderer, float duration, float from, float to) {
        return this.tweener.addTween(renderer, duration, from, to, (r, v) => { if (r != null) { var c = r.color; c.a = v; r.color = c; } });
    }

    public ME.Tweener.Tween<SpriteRenderer> addTweenAlpha(SpriteRenderer renderer, float duration, float to) {
        return this.addTweenAlpha(renderer, duration, renderer != null ? renderer.color.a : 0f, to);
    }

    /// <summary>Tweens the local scale's x and y from one scale to another (z is kept).</summary>
    public ME.Tweener.Tween<Transform> addTweenScaleXY(Transform transform, float duration, Vector3 from, Vector3 to) {
        return this.tweener.addTween(transform, duration, 0f, 1f, (tr, v) => {
            if (tr == null) return;
            var s = tr.localScale;
            s.x = from.x + (to.x - from.x) * v;
            s.y = from.y + (to.y - from.y) * v;
            tr.localScale = s;
        });
    }

    public ME.Tweener.Tween<Transform> addTweenScaleXY(Transform transform, float duration, Vector3 to) {
        return this.addTweenScaleXY(transform, duration, transform != null ? transform.localScale : Vector3.one, to);
    }

    public ME.Tweener.Tween<RectTransform> addTweenAnchoredPosition(RectTransform rect, float duration, Vector2 from, Vector2 to) {
        return this.tweener.addTween(rect, duration, 0f, 1f, (r, v) => {
            if (r != null) r.anchoredPosition = from + (to - from) * v;
        });
    }

    public void removeTweens(object tag) {
        this.tweener.removeTweens(tag);
    }

    public void removeGroup(object group) {
        this.tweener.removeGroup(group);
    }

    public bool hasTag(object tag) {
        return this.tweener.hasTag(tag);
    }

}
