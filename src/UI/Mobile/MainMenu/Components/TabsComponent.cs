/*
 * Tab bar with a selector that slides to the chosen tab. Init wires each item's button to report
 * its index; a click moves the selector and then forwards the index to the caller's callback.
 * Moving re-enables the previous tab, animates or snaps the selector to the target rect, and
 * disables the target tab, remembering it as the previous index. Offline-mode changes arrive
 * through manual events and are passed to every item.
 */
namespace BRINOLIO.UI.Mobile.MainMenu.Components {

    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Components;
    using System;
    using UnityEngine;
    using BRINOLIO.UI.Mobile.Components;
    using BRINOLIO.Managers.SocialPlatforms;
    using BRINOLIO.Managers;
    using BRINOLIO.UI.Menu;
    using UnityEngine.UI.Windows.Extensions;

    public class TabsComponent : ListComponent {

		/// <summary>
		/// Serialized struct per tab; the button is resolved from the linker in Init, so the other
		/// members need Init to have run first.
		/// </summary>
		[Serializable]
        public struct Item {

            public bool offlineMode;
            public LinkerComponent linker;
            
            DefaultButtonComponent button;
            
            public void Init(int index, Action<int> callback) {
                
                this.linker.Get<DefaultButtonComponent>(ref this.button);
                
                this.button.SetCallback(() => {

                    callback.Invoke(index);

                });
                
            }

            public DefaultButtonComponent GetButton() {
                return this.button;
            }

            /// <summary>
            /// The rect is built from the linker's anchoredPosition and sizeDelta, the same values
            /// MoveTo writes onto the selector.
            /// </summary>
            public Rect GetRect() {

                var rectTransform = this.linker.GetRectTransform();
                return new Rect(rectTransform.anchoredPosition, rectTransform.sizeDelta);

            }
    
            public void SetCount(int value) {
                this.button.SetCount(value);
            }

            /// <summary>
            /// Marks the tab as the current one: its button is disabled and, for ITabComponent
            /// buttons, switched to the selected look.
            /// </summary>
            public void SetInactive() {
                
                this.button.SetDisabled();
                if (this.button is ITabComponent) (this.button as ITabComponent).OnSelect();

            }
            
            public void SetActive() {
                
                this.button.SetEnabled();
                if (this.button is ITabComponent) (this.button as ITabComponent).OnDeselect();
                
            }
            
            public void OnOfflineModeChanged(bool offlineMode) {
 
            }

        };

        public Item[] items;

        public WindowComponent selector;

        public float movementTime = 0.5f;

        Action<int> callback;
        int prevIndex = -1;

        public void Init(Action<int> callback) {

            this.callback = callback;

            for (int i = 0; i < this.items.Length; ++i) {
                // Because Item is a struct, the call goes through items[i], so the array element
                // itself receives the resolved button rather than a copy.
                this.items[i].Init(i, this.OnClick);
            }

            this.OnOfflineModeChanged(SocialUtils.IsOfflineMode());

        }

        public void SetCount(int index, int count) {
            
            this.items[index].SetCount(count);
            
        }

        public override void OnManualEvent<T>(T data) {

            base.OnManualEvent(data);

            if (data is IOfflineModeChanged) this.OnOfflineModeChanged((data as IOfflineModeChanged).offlineMode);

        }
        
        public void OnOfflineModeChanged(bool offlineMode) {
            
            for (int i = 0; i < this.items.Length; ++i) {
                
                this.items[i].OnOfflineModeChanged(offlineMode);
                
            }

        }

        void OnClick(int index) {

            this.MoveTo(index);
            if (this.callback != null) {
                
                this.callback.Invoke(index);
                
            }

        }

        public void MoveTo(int index) {

            this.MoveTo(index, false);

        }

        public void MoveTo(int index, bool immediately) {

            var target = this.items[index].GetRect();
            var rect = this.selector.GetRectTransform();

            var prevPos = rect.anchoredPosition;
            var prevSize = rect.sizeDelta;

            // The previous tab is re-enabled before moving, and prevIndex is cleared until
            // Finalize sets it again.
            this.StartWithIndex(index);

            this.selector.Show();

            // Cancels any running selector tween tagged with this component before starting a new
            // one.
            TweenerGlobal.instance.removeTweens(this);

            if (immediately == true) {

                rect.anchoredPosition = target.position;
                rect.sizeDelta = target.size;
                this.Finalize(index);

            } else {

                TweenerGlobal.instance.addTween<RectTransform>(rect, this.movementTime, 0f, 1f)
                                            .tag(this)
                                            .onUpdate((obj, value) => {

                                                // Guards against the component being destroyed while
                                                // the tween runs; Unity's overloaded == makes a
                                                // destroyed object compare equal to null.
                                                if (this == null) return;

                                                obj.anchoredPosition = Vector2.Lerp(prevPos, target.position, value);
                                                obj.sizeDelta = Vector2.Lerp(prevSize, target.size, value);

                                                // Finalize runs on every tween update, so the target
                                                // tab is disabled from the first update rather than
                                                // only at the end.
                                                this.Finalize(index);

                                            });

            }

        }

        void StartWithIndex(int index) {

            // The bounds check skips the -1 start value and any index beyond items.
            if (this.prevIndex >= 0 && this.prevIndex < this.items.Length) {

                this.items[this.prevIndex].SetActive();

            }

            this.prevIndex = -1;

        }

        void Finalize(int index) {
            
            this.items[index].SetInactive();
            this.prevIndex = index;
            
        }

    }
}
