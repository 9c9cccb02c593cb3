/*
 * Plays the particle systems set up for one level and reports back once all of them have finished.
 * StartEffect walks effectInfos and, for each group whose level matches, starts its particle
 * systems now or after the group's delay through a game-time tween. Each started system then gets
 * its own tween of the group's duration, whose completion stops it, hides it and counts it down.
 * Stop halts every group whatever its level and removes the tweens keyed on the systems and on the
 * groups.
 */
using System;
using UnityEngine;


namespace BRINOLIO.Gameplay.Scene.Components
{
    public class DespawnVisualEffects : MonoBehaviour
    {
        public EffectInfo[] effectInfos;

        /// <summary>
        /// If no group matches level, no completion ever runs and callback is never invoked; a
        /// matching group with an empty effetcs array adds nothing to the count.
        /// </summary>
        public void StartEffect(int level, Action<DespawnVisualEffects> callback)
        {
            var effectsCount = 0;
            for (int i = 0; i < effectInfos.Length; i++)
            {
                var infos = effectInfos[i];
                if (infos.level != level)
                {
                    continue;
                }

                // The counter holds the effects of every group of this level, added up before
                // any group starts, so the callback fires once after the last of them completes.
                effectsCount += infos.effetcs.Length;
                // The lambda captures infos from this iteration, so a delayed start still plays
                // its own group's systems.
                Action startEffect = () =>
                {
                    for (int j = 0; j < infos.effetcs.Length; j++)
                    {
                        var effect = infos.effetcs[j];

                        effect.gameObject.SetActive(true);
                        effect.Play();

                        // Each completion decrements the shared effectsCount once, and a
                        // completion that brings it to zero or below invokes callback with this
                        // component.
                        void OnComplete(ParticleSystem ps)
                        {
                            // A destroyed system compares equal to null in Unity; the count still
                            // drops, so the callback is not held back.
                            if (ps != null)
                            {
                                ps.Stop(true);
                                ps.gameObject.SetActive(false);
                            }

                            effectsCount--;

                            if (effectsCount <= 0)
                            {
                                callback?.Invoke(this);
                            }
                        }

                        TweenerGlobal
                            .gameTimeInstance.addTween(effect, infos.duration, 0, 1)
                            .tag(effect, null)
                            .onComplete(OnComplete);
                    }
                };

                // A positive delay schedules the start with a tween keyed on the EffectInfo
                // itself, the same key Stop passes to removeTweens.
                if (infos.delay > 0)
                {
                    TweenerGlobal
                        .gameTimeInstance.addTween(infos, infos.delay, 0, 1)
                        .tag(infos, null)
                        .onComplete(e => { startEffect.Invoke(); });
                }
                else
                {
                    startEffect.Invoke();
                }
            }
        }

        public void Stop()
        {
            for (int i = 0; i < effectInfos.Length; i++)
            {
                var info = effectInfos[i];
                for (int j = 0; j < info.effetcs.Length; j++)
                {
                    var effect = info.effetcs[j];
                    effect.Stop(true);
                    effect.gameObject.SetActive(false);

                    // Removes the duration tween keyed on this system; the group's delay tween is
                    // removed after the inner loop.
                    TweenerGlobal.gameTimeInstance.removeTweens(effect);
                }

                TweenerGlobal.gameTimeInstance.removeTweens(info);
            }
        }

        /// <summary>
        /// One group of effects: level selects it in StartEffect, delay is waited before its
        /// systems start, and duration is how long each system plays before it is stopped and
        /// hidden.
        /// </summary>
        [Serializable]
        public class EffectInfo
        {
            public float delay;
            public ParticleSystem[] effetcs;
            public int level = 1;
            public float duration = 1f;
        }
    }
}
