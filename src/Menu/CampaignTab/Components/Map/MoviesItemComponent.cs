/*
 * One movie card in a carousel. SetInfo wires the play button, or removes its callbacks when the
 * movie is locked, and shows the lock overlay and preview image. The carousel supplies index and
 * select callback through OnSelect, and clicking the card reports that index back. Selection is
 * debounced through a static counter shared by every item, so after rapid scrolling only the
 * newest selection shows the play button and fires onSelect.
 */
using System;
using System.Collections.Generic;
using ME;
using UnityEngine;
using static BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Extensions;

namespace BRINOLIO.Menu.CampaignTab.Components.Map {
    public class MoviesItemComponent : ButtonComponent, ICarouselItem, ICarouselItemCanvas, ICarouselItemSelectable, ICarouselItemAlpha {
        
        /// <summary>
        /// Delay in unscaled seconds before a selection takes effect.
        /// </summary>
        public const Single CAROUSEL_SELECT_TIME = 0.1f;
        
        public ButtonComponent playButton;
        public CanvasLinker canvasLinker;
        public CanvasGroup canvasGroup;
        public WindowComponent lockedContainer;
        
        private Action<MoviesItemComponent> onSelect;
        private Movies.Movie movieInfo;
        private Int32 index;
        private Action<Int32> onSelectInternal;
        /// <summary>
        /// Shared by all instances; it starts at -1, so the first selection gets id 0.
        /// </summary>
        private static Int32 carouselCoroutine = -1;
        
        public void SetInfo(Movies.Movie movieInfo, Action<MoviesItemComponent> onClick, Action<MoviesItemComponent> onSelect = null) {

            this.movieInfo = movieInfo;
            this.onSelect = onSelect;
            
            if (this.movieInfo.locked == true) {
                // Locked movies keep a visible card but the play button has no action.
                this.playButton.RemoveAllCallbacks();
            } else {
                this.playButton.SetCallback(() => {
                    onClick(this);
                });
            }
            
            this.lockedContainer.ShowHide(this.movieInfo.locked);
            
            this.SetImage(this.movieInfo.info.preview);
        }

        public Boolean IsLocked() {
            return this.movieInfo.locked;
        }
        
        public ResourceAuto GetMovie() {
            return this.movieInfo.info.movie;
        }

        public override void OnClick() {
            base.OnClick();
            
            // Reports the carousel index only if the button is interactable and the carousel has
            // supplied a callback.
            if (this.IsInteractable() == true && this.onSelectInternal != null) this.onSelectInternal(this.index);
        }
        
        void ICarouselItemCanvas.SetSiblingIndex(Int32 index) {
            this.canvasLinker.orderDelta = index;
            this.canvasLinker.UpdateOrderDelta();
        }
        
        void ICarouselItemAlpha.SetCarouselAlpha(Single value) {
            this.canvasGroup.alpha = value;
        }

        void ICarouselItemSelectable.OnElementSelected(Int32 index) {
            // Every selection increments the shared counter and passes its own id: if A gets 0 and
            // B gets 1 within 0.1 s, A's coroutine sees 0 ≠ 1 and exits.
            Coroutines.Run(this.OnElementSelectedTimed(index, ++MoviesItemComponent.carouselCoroutine));
        }

        IEnumerator<Byte> OnElementSelectedTimed(Int32 index, Int32 carouselCoroutine) {
            Single timer = 0f;
            while (timer < CAROUSEL_SELECT_TIME) {
                // Unscaled time keeps the delay the same when the game's time scale is changed.
                timer += Time.unscaledDeltaTime;
                
                yield return 0;
            }
            
            // A newer selection has started somewhere in the carousel, so this one is abandoned.
            if (carouselCoroutine != MoviesItemComponent.carouselCoroutine) yield break;
            
            if (this.playButton != null) this.playButton.ShowHide(!this.movieInfo.locked);
            this.onSelect?.Invoke(this);
        }

        void ICarouselItemSelectable.OnElementDeselected(Int32 index) {
            // Deselection hides the play button immediately, with no delay.
            this.playButton.Hide();
        }

        void ICarouselItem.OnSelect(Int32 index, Action<Int32> callback) {
            this.index = index;
            this.onSelectInternal = callback;
        }
    }
}
