/*
 * Shows one map as a carousel entry. SetInfo loads the map's preview image and title, stores the
 * caller's callbacks and builds the row of mod buttons through Items. Items shows only the buttons
 * whose mod type the map's preferences contain, selects the first shown one at once, and marks the
 * selected button by disabling it and re-enabling the previous one. When the carousel focuses this
 * entry, a coroutine waits half a second of unscaled time and then reveals the description and
 * reports the map, unless a newer selection or a hide has bumped the static counter in the
 * meantime.
 */
using System;
using System.Collections.Generic;
using BRINOLIO.Database;
using BRINOLIO.Gameplay.Modules.Mods;
using ME;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Components.Common {

    public class MapPreviewComponent : ButtonComponent, ICarouselItem, ICarouselItemSelectable, ICarouselItemAlpha {

        /// <summary>
        /// Seconds the entry must stay selected before OnElementSelectedTimed shows the description
        /// and calls onSelect.
        /// </summary>
        private const float CAROUSEL_SELECT_TIME = 0.5f;
        
        [Serializable]
        public class Items {

            [Serializable]
            public class Item {
                
                public ModType modType;
                public ButtonComponent button;

                private System.Action<ModType> onModChanged;
                
                /// <summary>
                /// Shows the button and returns true only when the map's preferences contain this
                /// mod type; otherwise it hides it and returns false. The click callback is wired
                /// only when interactable, so a non-interactable preview shows its mods without
                /// letting them be picked.
                /// </summary>
                public bool Init(bool interactable, MapBaseInfo mapInfo, System.Action<ModType> onModChanged) {
                    var exist = mapInfo.preferences.HasModType(this.modType);
                    if (exist == true) {
                        // The callback is stored only for shown items, so Select on a hidden item
                        // does nothing unless an earlier Init stored one.
                        this.onModChanged = onModChanged;
                        if (interactable == true) {
                            this.button.SetCallback(() => {
                                this.OnModChanged(this.modType);
                            });
                        }
                        this.button.Show(AppearanceParameters.Default().ReplaceForced(first: true));
                        return true;
                    } else {
                        this.button.Hide(AppearanceParameters.Default().ReplaceForced(first: true));
                        return false;
                    }
                }

                private void OnModChanged(ModType modType) {
                    if (this.onModChanged != null) this.onModChanged(modType);
                }

                /// <summary>
                /// Takes the same path as a click, even on a non-interactable item whose button has
                /// no callback.
                /// </summary>
                public void Select() {
                    this.OnModChanged(this.modType);
                }

                public void SetEnabled() {
                    this.button.SetEnabled();
                }
                
                public void SetDisabled() {
                    this.button.SetDisabled();
                }

            }
            
            public WindowComponent modsContainer;
            public Item[] items;

            private System.Action<ModType> onModChanged;
            /// <summary>
            /// Index of the item currently marked as selected, or -1 before the first selection. It
            /// survives repeated Init calls, so the next selection re-enables the button chosen
            /// under the previous map.
            /// </summary>
            private int lastIndex = -1;
            public bool enabled = true;

            public void Init(bool interactable, MapBaseInfo mapInfo, System.Action<ModType> onModChanged) {
                
                // When enabled is false the whole row is skipped: buttons keep their previous
                // state and no mod is reported.
                if (this.enabled == false) return;
                
                this.onModChanged = onModChanged;
                var selected = false;
                for (int i = 0; i < this.items.Length; ++i) {
                    // Copy of i so that each lambda captures its own index rather than the single
                    // loop variable shared by every iteration.
                    var index = i;
                    var success = this.items[i].Init(interactable, mapInfo, (modType) => this.OnModChanged(index, modType));
                    // Only the first item whose mod type exists is selected automatically. For
                    // example, if items 0 and 1 are missing and item 2 exists, index 2 is selected
                    // and onModChanged fires once with its mod type. If none exists, nothing is
                    // selected and no callback runs.
                    if (success == true && selected == false) {
                        this.OnModChanged(index, this.items[i].modType);
                        selected = true;
                    }
                }
            }

            public void Select(ModType modType) {
                
                if (this.enabled == false) return;
                
                // Stops at the first item with a matching mod type; if none matches, nothing
                // changes.
                foreach (var item in this.items) {
                    if (item.modType == modType) {
                        item.Select();
                        break;
                    }
                }
            }

            /// <summary>
            /// The selected button is disabled so it can't be picked again, and the previous one is
            /// re-enabled. Selecting the same index twice re-enables and then disables it, so it
            /// stays disabled.
            /// </summary>
            public void OnModChanged(int index, ModType modType) {

                if (this.lastIndex >= 0) {
                    this.items[this.lastIndex].SetEnabled();
                }

                this.lastIndex = index;
                this.items[index].SetDisabled();

                if (this.onModChanged != null) this.onModChanged(modType);
                
            }

        }

        public CanvasGroup canvasGroup;
        public TextComponent description;
        
        public Items modItems;

        MapBaseInfo mapInfo;
        private System.Action<MapBaseInfo> onSelect;
        private System.Action<ModType> onModChanged;

        public void SetCarouselAlpha(float value) {
            this.canvasGroup.alpha = value;
        }

        public override void OnShowBegin() {
            base.OnShowBegin();
            if (this.description != null) this.description.Hide(AppearanceParameters.Default().ReplaceImmediately(first: true));
        }

        public override void OnHideBegin() {
            base.OnHideBegin();
            // Bumping the shared counter makes any pending OnElementSelectedTimed fail its id
            // check, so a hiding entry never shows its description or reports a selection.
            ++carouselCoroutine;
        }

        public void SelectModType(ModType modType) {
            this.modItems.Select(modType);
        }

        /// <summary>
        /// Callbacks are replaced on every call, so passing null clears handlers set earlier.
        /// modItems.Init runs last, so its automatic first-mod selection reaches the onModChanged
        /// just stored.
        /// </summary>
        public void SetInfo(bool interactable, MapBaseInfo mapInfo, System.Action<MapBaseInfo> onSelect = null, System.Action<ModType> onModChanged = null) {
            
            this.mapInfo = mapInfo;
            this.onSelect = onSelect;
            this.onModChanged = onModChanged;

            if (interactable == true) {
                this.SetEnabled();
            } else {
                this.SetDisabled();
            }

            var map = mapInfo.preferences.preview;
            this.SetImage(map, onLoaded: null, onPlaceholder: null, onError: null);
            if (this.description != null) this.description.SetText(mapInfo.title);
            
            this.modItems.Init(interactable, this.mapInfo, this.onModChanged);
            
        }

        public override void OnClick() {
            base.OnClick();
            // onSelectInternal is set only when the carousel calls ICarouselItem.OnSelect; until
            // then a click does nothing beyond the base button behaviour.
            if (this.IsInteractable() == true && this.onSelectInternal != null) this.onSelectInternal(this.index);
        }

        void ICarouselItemSelectable.OnElementSelected(int index) {
            // The counter is incremented before the coroutine starts, and the new value is passed
            // in as that coroutine's id. Because the field is static, a selection on any preview
            // cancels pending ones on all the others.
            Coroutines.Run(this.OnElementSelectedTimed(index, carouselCoroutine = carouselCoroutine + 1));
        }

        System.Collections.Generic.IEnumerator<byte> OnElementSelectedTimed(int index, int carouselCoroutine) {

            {
                // Uses Time.unscaledDeltaTime so the delay is unaffected by Time.timeScale.
                var timer = 0f;
                while (timer < CAROUSEL_SELECT_TIME) {
                    timer += Time.unscaledDeltaTime;
                    yield return 0;
                }
            }

            // verify the coroutine id
            if (carouselCoroutine != MapPreviewComponent.carouselCoroutine) {
                // Ids differ when another element was selected, or any preview began hiding,
                // during the wait.
                yield break;
            }
            
            if (this.description != null) this.description.Show();
            if (this.onSelect != null) this.onSelect(this.mapInfo);
            
        }
        
        void ICarouselItemSelectable.OnElementDeselected(int index) {
            if (this.description != null) this.description.Hide();
        }

        /// <summary>
        /// Shared by all instances; it starts at -1 and only grows.
        /// </summary>
        private static int carouselCoroutine = -1;
        private int index;
        private System.Action<int> onSelectInternal;
        void ICarouselItem.OnSelect(int index, Action<int> callback) {
            this.index = index;
            this.onSelectInternal = callback;
        }

    }

}
