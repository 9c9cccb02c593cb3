/*
 * Pooled visual for a destructible object, made of an animator fed hp as an integer, a pooled
 * bullet-hit particle, and a pooled downgrade particle. Each spawned particle is tracked in
 * effectInstances and recycled by a game-time tween once it has played. OnUnload cancels those
 * tweens by tag, recycles whatever is still tracked, and clears the pools. OnHpChanged shows the
 * downgrade effect when hp crosses a threshold in downgradeValue.
 */
using BRINOLIO.Database;
using BRINOLIO.Gameplay.Scene;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Extensions;

namespace BRINOLIO.Gameplay.Scene
{
    using UnityEngine.UI;
    public class DestructibleObjectView : DatabaseMonoItem<DestructibleObjectView>
    {
        public static string HP = "hp";

        public Animator animator;
        public ME.ParticleSystemCached bulletEffect;
        public ME.ParticleSystemCached downgradeEffect;

        public List<float> downgradeValue = new List<float>();

        readonly List<ME.ParticleSystemCached> effectInstances = new List<ME.ParticleSystemCached>();
        readonly object bulletEffectTag = new object();
        readonly object downgradeEffectTag = new object();

        public void RefreshHp(float hp)
        {
            if (this.animator == null) return;
            // The cast truncates toward zero; e.g. 12.7 hp becomes 12.
            this.animator.SetInteger(HP, (int)hp);
        }

        public void ShowBulletEffect(Vector2 position)
        {
            if (this.bulletEffect == null) return;
            this.bulletEffect.CreatePool(5);
            Vector2 centralPosition = this.transform.position;
            Vector2 difference = centralPosition - position;
            var spawnedInstance = this.bulletEffect.Spawn(position);
            // localPosition becomes the vector from the hit point to this view's position.
            spawnedInstance.transform.localPosition = difference;
            spawnedInstance.Play();

            // The instance is recycled and removed from tracking after its startLifeTime, measured
            // in game time.
            float delay = spawnedInstance.startLifeTime;
            this.effectInstances.Add(spawnedInstance);
            TweenerGlobal.gameTimeInstance.addTween(spawnedInstance, delay, 0, 1).tag(this.bulletEffectTag).onComplete(obj =>
            {
                this.effectInstances.Remove(obj);
                obj.Recycle();
            });
        }

        public void OnHpChanged(float prevHp, float currentHp)
        {
            for (int i = 0; i < this.downgradeValue.Count; i++)
            {
                var downgradeHealth = this.downgradeValue[i];
                // A threshold fires when hp drops from above it to at or below it; e.g. thresholds
                // 50 and 20 with prev 60 and current 45 trigger 50. Only the first match in list
                // order shows an effect, even when one hit crosses several thresholds, and rising
                // hp never matches.
                if (downgradeHealth >= currentHp && downgradeHealth < prevHp)
                {
                    this.ShowDowngradeEffect();
                    return;
                }
            }
        }

        public void ShowDowngradeEffect()
        {
            if (this.downgradeEffect == null) return;
            this.downgradeEffect.CreatePool(1);
            var spawnedInstance = this.downgradeEffect.Spawn();
            this.downgradeEffect.transform.localPosition = this.downgradeEffect.transform.localPosition;
            float startTime = spawnedInstance.startLifeTime;
            float endTime = startTime + spawnedInstance.duration;
            spawnedInstance.Play();
            this.effectInstances.Add(spawnedInstance);
            // Two tweens: the first stops the effect after startLifeTime, and the second recycles
            // it after startLifeTime plus duration. Only the second is tagged, so OnUnload cancels
            // only that one.
            TweenerGlobal.gameTimeInstance.addTween(spawnedInstance, startTime, 0, 1).onComplete(obj =>
            {
                obj.Stop();
            });
            TweenerGlobal.gameTimeInstance.addTween(spawnedInstance, endTime, 0, 1).tag(this.downgradeEffectTag).onComplete(obj =>
            {
                obj.Recycle();
                this.effectInstances.Remove(obj);
            });
        }

        public void OnUnload()
        {
            this.downgradeEffect.ClearPool();

            TweenerGlobal.gameTimeInstance.removeTweens(this.bulletEffectTag);
            TweenerGlobal.gameTimeInstance.removeTweens(this.downgradeEffectTag);
            // Instances whose recycle tweens were removed are recycled here directly, then the
            // list is emptied.
            for (int i = 0; i < this.effectInstances.Count; i++)
            {
                this.effectInstances[i].Recycle();
            }
            this.effectInstances.Clear();
            this.bulletEffect.ClearPool();
        }
    }
}
