/*
 * Plays sound effects looked up by key from the database audio table, through one AudioSource
 * added at late initialization. Each state lists candidate clips, a play chance, a volume and a
 * per-clip concurrency cap. Play_INTERNAL records each started clip's length in playingItems, and
 * Update counts those timers down every frame. The cap is checked against the number of live
 * timers per clip.
 */
using System;
using System.Collections.Generic;
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using UnityEngine;
using UnityEngine.UI.Windows;
using Object = UnityEngine.Object;

namespace BRINOLIO.Managers {

	public class AudioManager : BaseManager<AudioManager> {

		[Serializable]
		public class State {

			public StateKey key;
			public AudioClip[] clips;

            [ResourceParameters(ResourceAuto.ControlType.None)]
            public ResourceAuto[] clipResources;

			[Range(0f, 1f)]
			public float chance = 1f;

			/// <summary>
			/// A value of 0 or more is a hard cap per clip, -1 uses MAX_CLIP_AT_ONCE_COUNT, and any
			/// value below -1 applies no cap.
			/// </summary>
			public int maxAtOnce = -1;

			[Range(0f, 1f)]
			public float volume = 1f;

            public void OnUnload() {
            }

            /// <summary>
            /// Runs the callback at once; nothing is loaded.
            /// </summary>
            public void OnLoad(Action callback = null) {
                callback?.Invoke();
            }

		}

		[Serializable]
		public class Audio {

			public State[] states;

			/// <summary>
			/// Scans all states without stopping, so with duplicate keys the last one wins; it
			/// returns null when none matches.
			/// </summary>
			public State GetState(StateKey key) {
				var item = (State)null;
				for (var i = 0; i < this.states.Length; ++i) {
					var state = this.states[i];
					if (state.key == key) {
						item = state;
					}
				}
				return item; 
			}

			/// <summary>
			/// Replaces the first state with the same key in place; otherwise it grows the array by
			/// one and appends.
			/// </summary>
			public void Add(State state) {
				var result = false;
				for (var i = 0; i < this.states.Length; ++i) {
					var temp = this.states[i];
					if (temp.key == state.key) {
						// Update state
						this.states[i] = state;
						result = true;
						break;
					}
				}
				if (result == false) {
					// Create new one
					var tempStates = this.states;
					Array.Resize(ref this.states, this.states.Length + 1);
					for (var i = 0; i < tempStates.Length; ++i) {
						this.states[i] = tempStates[i];
					}
					this.states[this.states.Length - 1] = state;
				}
			}

		}

		/// <summary>
		/// One entry per distinct clip; time holds the seconds left for each overlapping playback.
		/// </summary>
		public struct Item {

		    public AudioClip clip;
		    public List<float> time;

		}

		private AudioManager.Audio audio;
		private readonly List<Item> playingItems = new List<Item>();
		
		private AudioSource source;

		public override System.Collections.IEnumerator InitializeLate(Action callback) {
			
			this.source = this.gameObject.AddComponent<AudioSource>();
			
			this.audio = DatabaseManager.GetSource<Audio>(db => db.audio);

			return base.InitializeLate(callback);

		}

		public static void Play(StateKey key) {

			Play(instance.audio.GetState(key));

		}

        public static void Play(UnityEngine.UI.Windows.Audio.Component component) {

            if (component == null) return;
            component.Play();

        }

		public static void Play(State state) {

            if (state == null) return;

            if (state.clips == null || state.clips.Length == 0) return;

			instance.Play_INTERNAL(state);

		}

        /// <summary>
        /// Item is a struct, but time is a list reference, so changes made through the copy reach
        /// the stored entry. Entries stay after their lists empty; only their timers are removed.
        /// </summary>
        public void Update() {

            // Update items
            var deltaTime = Time.deltaTime;
            for (var i = 0; i < this.playingItems.Count; ++i) {

                var item = this.playingItems[i];
                for (int count = item.time.Count, j = 0; j < count; ++j) {

                    item.time[j] -= deltaTime;
                    if (item.time[j] <= 0f) {

                        item.time.RemoveAt(j);
                        --count;

                    }

                }

            }

        }

        private void Play_INTERNAL(State state) {

            // E.g. with chance 0.3, a roll of 0.3 or more returns, so about 30% of calls go on.
            var chance = state.chance;
            if (chance < 1f) {
                if (UnityEngine.Random.Range(0f, 1f) >= chance) return;
            }

            // The int overload excludes the upper bound, so any clip index can be picked.
            var index = UnityEngine.Random.Range(0, state.clips.Length);
			var clip = state.clips[index];
            if (clip == null) return;

            var maxAtOnce = state.maxAtOnce;
            var find = false;
            // The cap is counted per clip, so different clips of one state do not limit each
            // other.
            for (var i = 0; i < this.playingItems.Count; ++i) {
                var item = this.playingItems[i];
                if (item.clip == clip) {

                    var list = item.time;

                    if (maxAtOnce >= 0 && list.Count >= maxAtOnce) {
                        return;
                    }
                    if (maxAtOnce == -1 && list.Count >= MAX_CLIP_AT_ONCE_COUNT) {
                        return;
                    }

                    list.Add(clip.length);
                    find = true;
                    break;

                }
            }

            if (find == false) {
                this.playingItems.Add(new Item() {
                    clip = clip,
                    time = new List<float>() {
                        clip.length
                    }
                });
            }

			// The volume is the SFX volume times the state volume, e.g. 0.8 × 0.5 = 0.4.
			this.source.PlayOneShot(clip, WindowSystem.GetVolume(UnityEngine.UI.Windows.Audio.ClipType.SFX) * state.volume);

		}

		public const int MAX_CLIP_AT_ONCE_COUNT = 5;

		public enum StateKey : byte {

			None = 0,

			BuildingUpgradeBegin,
			BuildingUpgradeEnd,
			BuildingCatch,

			UnitsGo,
			
            UnitInside,
			UnitKilledByTower,
			UnitKilledByOther,
			UnitsUpgrade,
			UnitsDowngrade,

			PlayerDefeat,
            UnitsGoPassive,

			BuildingMenuOpen,
			BuildingMenuClick,

		}

	}

}
