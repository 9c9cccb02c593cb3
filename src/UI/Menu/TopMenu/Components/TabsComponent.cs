/*
 * Builds a two-level tab bar in which each Tab has a main button and optional sub-tab buttons.
 * Clicks at either level reach Select as a (mainIndex, subIndex) pair. Select normalises the sub
 * index and lets any registered onAnyTabCheck handlers approve or defer the switch through
 * CheckTab. It then forwards the pair to the callback set by SetCallback and records it as the
 * last selection. Joystick keys step through each button's navigation neighbours while the
 * component is shown, and after each selection, show or localization change a coroutine waits a
 * few frames and moves the selection lines onto the chosen buttons.
 */
using UnityEngine.UI.Windows;
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Flow;
using UnityEngine.Events;
using Rewired;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.Serialization;
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.UI.Input;
using BRINOLIO.Managers.SocialPlatforms;

namespace BRINOLIO.UI.Menu.TopMenu.Components
{
    public class TabsComponent : WindowComponent
    {
        /// <summary>
        /// Inspector-configured entry made of a main SubTab plus a list of sub tabs. Init must run
        /// before clicks or state changes, because it wires the click callbacks up to
        /// TabsComponent.Select.
        /// </summary>
        [Serializable]
        public class Tab
        {
            /// <summary>
            /// One clickable entry, used both for main tabs and for sub tabs. Its button is either
            /// assigned directly or fetched from linker during Init. OnClick reports the serialized
            /// index field, so that field must match the indices the owning screen switches on.
            /// </summary>
            [Serializable]
            public class SubTab
            {
                public int index;
                /// <summary>
                /// FormerlySerializedAs lets data saved under the older field name load into
                /// lockedByAward.
                /// </summary>
                [FormerlySerializedAs("lockedByLeagueAward")]
                public AwardsMenuLock lockedByAward;
                public LocalizationKey lockedTooltip;

                public LinkerComponent linker;
                public TabButtonComponent button;
                public bool showSelectionLine = true;
                public bool showSelectionLineBorder = true;
                public bool showSelectionLineBack = true;
                /// <summary>
                /// When false, OnOfflineModeChanged gives the button the locked look with
                /// lockedTooltip instead of the usable look.
                /// </summary>
                public bool enabled = true;
                public bool show = true;
                /// <summary>
                /// When true, offline mode disables the selectable entirely, whatever the award
                /// lock says.
                /// </summary>
                public bool onlineRequired = true;
                private Action<int> callback;

                /// <summary>
                /// Returns early when neither button nor linker is assigned. With only a linker,
                /// showOnStart follows show, the button is taken from the linker and its enabled
                /// state is applied. The click handler and tab info are then attached, the entry is
                /// hidden through Hide, and the current offline state is applied so the first look
                /// is already correct. The index argument is not stored; OnClick uses the
                /// serialized index.
                /// </summary>
                public void Init(TabsComponent tabs, Action<int> callback, int index)
                {
                    if (this.button == null && this.linker == null) return;

                    this.callback = callback;
                    if (this.button == null)
                    {
                        this.linker.showOnStart = this.show;
                        this.linker.Get(ref this.button);
                        this.SetState(this.enabled);
                    }
                    this.button.AddCallback(this.OnClick);
                    this.button.SetInfo(tabs);
                    this.Hide();

                    this.OnOfflineModeChanged(SocialUtils.IsOfflineMode());
                }

                /// <summary>
                /// Stores the flag so later linker shows respect it through showOnStart. Hiding a
                /// linker that is currently visible happens at once and forced, without animation.
                /// Passing true only updates the flag and shows nothing now.
                /// </summary>
                public void SetShowState(bool state)
                {
                    show = state;
                    if (linker != null)
                    {
                        linker.showOnStart = show;
                        if (state == false && linker.IsVisibleSelf() == true)
                        {
                            linker.Hide(AppearanceParameters.Default().ReplaceImmediately(true).ReplaceForced(true));
                        }
                    }
                }

                /// <summary>
                /// state is true when offline. The three looks are: offline with onlineRequired
                /// gives a non-interactive, dimmed, disabled button (text alpha 0.3, background
                /// 0.1); award-locked or enabled == false gives an interactive button with the
                /// disabled style and the tooltip text; anything else gives full alpha and the
                /// enabled state.
                /// </summary>
                public void OnOfflineModeChanged(bool state)
                {
                    if (this.button == null && this.linker == null) return;

                    var disabledAlpha = 0.3f;
                    var hiddenAlpha = 0.1f;
                    if (this.onlineRequired == true && state == true)
                    {
                        this.button.GetSelectable().enabled = false;
                        this.button.SetTextAlpha(disabledAlpha);
                        this.button.SetAlpha(hiddenAlpha);
                        this.SetState(false);
                    }
                    else
                    {
                        // Unlike the offline branch, the selectable stays enabled here. SetState
                        // is not called, so only the disabled styling and the tooltip mark the
                        // lock.
                        if (AwardsManager.IsMenuLocked(this.lockedByAward) == true || this.enabled == false)
                        {
                            this.button.GetSelectable().enabled = true;
                            this.button.SetDisabled();
                            this.button.SetTextAlpha(disabledAlpha);
                            this.button.SetAlpha(hiddenAlpha);
                            this.button.SetTextToTip(this.lockedTooltip);
                        }
                        else
                        {
                            this.button.GetSelectable().enabled = true;
                            this.button.SetTextAlpha(1f);
                            this.button.SetAlpha(1f);
                            this.SetState(true);
                        }
                    }
                }

                /// <summary>
                /// Show and Hide act on the linker when there is one and fall back to the button.
                /// With neither assigned they do nothing.
                /// </summary>
                public void Show()
                {
                    if (this.linker != null)
                    {
                        this.linker.Show();
                    }
                    else if (this.button != null)
                    {
                        this.button.Show();
                    }
                }

                public void Hide()
                {
                    if (this.linker != null)
                    {
                        this.linker.Hide();
                    } else if (this.button != null)
                    {
                        this.button.Hide();
                    }
                }

                public void SetState(bool state)
                {
                    this.button.SetEnabledState(state);
                }

                public void OnClick()
                {
                    if (this.callback != null) this.callback(this.index);
                }

            }
            public SubTab main;
            public SubTab[] subTabs;

            /// <summary>
            /// Sub index sent with a main-button click. Init forces it to -1 when there are no sub
            /// tabs. No other code in this class writes it, so otherwise it keeps its serialized
            /// value.
            /// </summary>
            public int selectedSubIndex = -1;
            private Action<int, int> callback;

            /// <summary>
            /// The main entry gets the caller's index, and sub tabs get their array positions. A
            /// null subTabs array becomes an empty one, so every later loop over subTabs can run
            /// without a null check.
            /// </summary>
            public void Init(TabsComponent tabs, Action<int, int> callback, int index)
            {
                this.main.Init(tabs, this.OnMainClick, index);

                if (this.subTabs == null) this.subTabs = new SubTab[0];
                for (int i = 0; i < this.subTabs.Length; ++i)
                {
                    this.subTabs[i].Init(tabs, this.OnSubClick, i);
                }

                if (this.subTabs.Length == 0)
                {
                    this.selectedSubIndex = -1;
                }

                this.callback = callback;
            }

            /// <summary>
            /// subIndex -1 targets the main entry. A non-negative value looks the sub tab up by its
            /// index field, not by its array position.
            /// </summary>
            public void SetShowState(int subIndex, bool state)
            {
                if (subIndex >= 0)
                {
                    this.subTabs.FirstOrDefault(x => x.index == subIndex).SetShowState(state);
                }
                else
                {
                    this.main.SetShowState(state);
                }
            }

            public void OnOfflineModeChanged(bool state)
            {
                this.main.OnOfflineModeChanged(state);
                for (int i = 0; i < subTabs.Length; ++i)
                {
                    subTabs[i].OnOfflineModeChanged(state);
                }
            }

            /// <summary>
            /// For the main entry the state also drives sub-tab visibility the other way round:
            /// false marks the tab as active and shows its sub tabs, true restores it and hides
            /// them. For example, TopMenuScreen moving from tab 1 to tab 2 passes true for tab 1
            /// and false for tab 2.
            /// </summary>
            public void SetState(int subIndex, bool state)
            {
                if (subIndex >= 0)
                {
                    this.subTabs.FirstOrDefault(x => x.index == subIndex).SetState(state);
                }
                else
                {
                    this.main.SetState(state);
                    if (state == true)
                        this.Hide();
                    else this.Show();
                }
            }

            public void Show()
            {
                for (int i = 0; i < this.subTabs.Length; ++i)
                {
                    this.subTabs[i].Show();
                }
            }

            public void Hide()
            {
                for (int i = 0; i < this.subTabs.Length; ++i)
                {
                    this.subTabs[i].Hide();
                }
            }

            /// <summary>
            /// A main-button click pairs the tab's own index with selectedSubIndex, so clicking the
            /// main button reopens its default sub tab.
            /// </summary>
            public void OnMainClick(int index)
            {
                if (this.callback != null) this.callback(index, this.selectedSubIndex);
            }

            /// <summary>
            /// A sub click pairs the reported sub index with main.index, so the main index comes
            /// from the serialized field rather than an array position.
            /// </summary>
            public void OnSubClick(int subIndex)
            {
                if (this.callback != null) this.callback(this.main.index, subIndex);
            }

            /// <summary>
            /// Keeps subIndex only when some sub tab has that index field, and returns -1
            /// otherwise. For example, with sub indices 0 and 1 a request for 3 gives -1, and a tab
            /// with no sub tabs always gives -1.
            /// </summary>
            public int ValidateSubIndex(int subIndex)
            {
                return (this.subTabs.Length > 0 && this.subTabs.Any(x => x.index == subIndex) == true ? subIndex : -1);
            }
        };

        /// <summary>
        /// All lookups use main.index through FirstOrDefault, so entries may appear in any order,
        /// but for a duplicate main index only the first match is ever found.
        /// </summary>
        public Tab[] tabs;
        private Action<int, int> callback;
        /// <summary>
        /// Last pair committed by Select, or -1 before the first committed selection. Joystick
        /// navigation starts from it, and the selection-line redraws use it.
        /// </summary>
        private int lastMainIndex = -1;
        private int lastSubIndex = -1;

        private Func<Tab, bool> drawCallback;
        public ImageComponent subBackground;
        public SelectionLineComponent selectionLine;
        public SelectionLineComponent selectionSubLine;

        public JoystickInputKeyComponent mainLeft;
        public JoystickInputKeyComponent mainRight;
        public JoystickInputKeyComponent subLeft;
        public JoystickInputKeyComponent subRight;

        /// <summary>
        /// Multicast gate. Each handler receives the continuation that performs the switch and
        /// decides when to call it. Every registered handler is invoked with the same continuation.
        /// </summary>
        private Action<Action> onAnyTabCheck;

        /// <summary>
        /// Manual events that carry IOfflineModeChanged are passed down to every tab.
        /// </summary>
        public override void OnManualEvent<T>(T data) 
        {
            base.OnManualEvent<T>(data);

            if (data is IOfflineModeChanged)
                this.OnOfflineModeChanged((data as IOfflineModeChanged).offlineMode);
        }

        public void OnOfflineModeChanged(bool offlineMode)
        {
            for (int i = 0; i < this.tabs.Length; ++i)
            {
                this.tabs[i].OnOfflineModeChanged(offlineMode);
            }
        }

        public void RegisterOnAnyTabCheck(Action<Action> callback)
        {
            this.onAnyTabCheck += callback;
        }

        public void UnregisterOnAnyTabCheck(Action<Action> callback)
        {
            this.onAnyTabCheck -= callback;
        }

        /// <summary>
        /// Tab.Init receives the array position, while clicks later report the serialized indices
        /// and are routed into Select.
        /// </summary>
        public void Init(int index)
        {
            this.tabs[index].Init(this, this.Select, index);
        }

        /// <summary>
        /// Every tab is wired before the current offline state is applied, and only then does the
        /// base init run.
        /// </summary>
        public override void OnInit()
        {
            for (int i = 0; i < this.tabs.Length; ++i)
            {
                this.Init(i);
            }

            this.OnOfflineModeChanged(SocialUtils.IsOfflineMode());

            base.OnInit();
        }

        /// <summary>
        /// Joystick handlers are added here and removed in OnHideBegin. The two must stay paired,
        /// or repeated shows would stack duplicate handlers.
        /// </summary>
        public override void OnShowBegin()
        {
            base.OnShowBegin();

            if (this.mainLeft != null) this.mainLeft.AddCallback(this.OnMainLeft);
            if (this.mainRight != null) this.mainRight.AddCallback(this.OnMainRight);
            if (this.subLeft != null) this.subLeft.AddCallback(this.OnSubLeft);
            if (this.subRight != null) this.subRight.AddCallback(this.OnSubRight);
        }

        /// <summary>
        /// Redraws the selection lines for the last committed pair once the show has finished.
        /// </summary>
        public override void OnShowEnd()
        {
            base.OnShowEnd();

            this.OnClickAfter(this.lastMainIndex, this.lastSubIndex);
        }

        public override void OnHideBegin()
        {
            base.OnHideBegin();

            if (this.mainLeft != null) this.mainLeft.RemoveCallback(this.OnMainLeft);
            if (this.mainRight != null) this.mainRight.RemoveCallback(this.OnMainRight);
            if (this.subLeft != null) this.subLeft.RemoveCallback(this.OnSubLeft);
            if (this.subRight != null) this.subRight.RemoveCallback(this.OnSubRight);
        }

        /// <summary>
        /// With no handlers the callback runs at once. With handlers it runs only when one of them
        /// invokes the continuation, which can be later or never.
        /// </summary>
        public void CheckTab(int index, int subIndex, Action<int, int> callback)
        {
            if (this.onAnyTabCheck != null)
            {
                this.onAnyTabCheck(() =>
                {
                    callback(index, subIndex);
                });
            }
            else callback(index, subIndex);
        }

        /// <summary>
        /// Finds the tab whose main button is the given component by reference. It returns that
        /// tab's serialized main index and gives its selectedSubIndex through subIndex; with no
        /// match both are -1.
        /// </summary>
        private int GetMainIndexByElement(WindowComponentNavigation component, out int subIndex)
        {
            subIndex = -1;
            for (int i = 0; i < tabs.Length; ++i)
            {
                if (tabs[i].main.button == component)
                {
                    subIndex = tabs[i].selectedSubIndex;
                    return tabs[i].main.index;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns -1 when no tab has the main index, or when the component is none of that tab's
        /// sub buttons.
        /// </summary>
        private int GetSubIndexByElement(int mainIndex, WindowComponentNavigation component)
        {
            var tab = this.GetTabByMainIndex(mainIndex);
            if (tab != null)
            {
                for (int j = 0; j < tab.subTabs.Length; ++j)
                {
                    if (tab.subTabs[j].button == component)
                    {
                        return tab.subTabs[j].index;
                    }
                }
            }
            return -1;
        }

        private Tab GetTabByMainIndex(int index)
        {
            return this.tabs.FirstOrDefault(x => x.main.index == index);
        }

        private Tab.SubTab GetSubTabByIndex(int mainIndex, int subIndex)
        {
            var tab = this.GetTabByMainIndex(mainIndex);
            return tab.subTabs.FirstOrDefault(x => x.index == subIndex);
        }

        /// <summary>
        /// Moves to the left navigation neighbour of the current main button and selects it with
        /// that tab's default sub index. This needs an earlier committed selection, because
        /// lastMainIndex is looked up directly.
        /// </summary>
        private void OnMainLeft()
        {
            var last = this.GetTabByMainIndex(this.lastMainIndex);
            var component = last.main.button.NavigationFindLeft();
            if (component != null)
            {
                int subIndex;
                var tabIndex = this.GetMainIndexByElement(component, out subIndex);
                this.Select(tabIndex, subIndex);
            }
        }

        private void OnMainRight()
        {
            var last = this.GetTabByMainIndex(this.lastMainIndex);
            var component = last.main.button.NavigationFindRight();
            if (component != null)
            {
                int subIndex;
                var tabIndex = this.GetMainIndexByElement(component, out subIndex);
                this.Select(tabIndex, subIndex);
            }
        }

        /// <summary>
        /// Ignored while no sub tab is selected (lastSubIndex -1). Otherwise it moves to the
        /// neighbouring sub button within the same main tab.
        /// </summary>
        private void OnSubLeft()
        {
            if (this.lastSubIndex >= 0)
            {
                var last = this.GetSubTabByIndex(this.lastMainIndex, this.lastSubIndex);
                var component = last.button.NavigationFindLeft();
                if (component != null)
                {
                    var tabIndex = this.GetSubIndexByElement(this.lastMainIndex, component);
                    this.Select(this.lastMainIndex, tabIndex);
                }
            }
        }

        private void OnSubRight()
        {
            if (this.lastSubIndex >= 0)
            {
                var last = this.GetSubTabByIndex(this.lastMainIndex, this.lastSubIndex);
                var component = last.button.NavigationFindRight();
                if (component != null)
                {
                    var tabIndex = this.GetSubIndexByElement(this.lastMainIndex, component);
                    this.Select(this.lastMainIndex, tabIndex);
                }
            }
        }

        public void SetCallback(Action<int, int> callback)
        {
            this.callback = callback;
        }

        public void SetIndexShowState(int index, int subIndex, bool state)
        {
            this.GetTabByMainIndex(index).SetShowState(subIndex, state);
        }

        /// <summary>
        /// With sendOnClickAfter, the selection lines are redrawn only when the entry is being
        /// marked active, which is state false.
        /// </summary>
        public void SetIndexState(int index, int subIndex, bool state, bool sendOnClickAfter = false)
        {
            this.GetTabByMainIndex(index).SetState(subIndex, state);
            if (sendOnClickAfter == true && state == false)
            {
                this.OnClickAfter(index, subIndex);
            }
        }

        /// <summary>
        /// An unknown sub index becomes -1 before the gate runs; for example, Select(2, 5) when tab
        /// 2 has sub indices 0 to 3 goes ahead as (2, -1). The last indices are assigned after
        /// DoClick, so during the screen callback IsSelected still reports the previous pair.
        /// </summary>
        public void Select(int index, int subIndex = -1)
        {
            subIndex = this.GetTabByMainIndex(index).ValidateSubIndex(subIndex);

            this.CheckTab(index, subIndex, (_index, _subIndex) =>
            {
                this.DoClick(_index, _subIndex);
                this.lastMainIndex = _index;
                this.lastSubIndex = _subIndex;
            });
        }

        public bool IsSelected(int index, int subIndex)
        {
            return this.lastMainIndex == index && this.lastSubIndex == subIndex;
        }

        private void DoClick(int index, int subIndex)
        {
            if (this.callback != null) this.callback(index, subIndex);

            this.OnClickAfter(index, subIndex);
        }

        public override void OnLocalizationChanged()
        {
            base.OnLocalizationChanged();
            this.OnClickAfter(this.lastMainIndex, this.lastSubIndex);
        }

        /// <summary>
        /// Handle of the pending redraw. A new request stops the old one, so only the latest
        /// selection is drawn.
        /// </summary>
        private Coroutine coroute;
        private void OnClickAfter(int index, int subIndex)
        {
            // Unity cannot start a coroutine on an inactive object, so requests made while hidden
            // are dropped, and OnShowEnd redraws later.
            if (this.gameObject.activeInHierarchy == false) return;
            
            if (this.coroute != null) this.StopCoroutine(this.coroute);
            this.coroute = this.StartCoroutine(this.DoClickAfter_INTERNAL(index, subIndex));
        }

        private IEnumerator DoClickAfter_INTERNAL(int index, int subIndex)
        {
            if (this.selectionLine == null && this.selectionSubLine == null) yield break;

            // Positions are read only after three frames have ended since the request.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            // The sub background is shown only for tabs that have at least one sub tab.
            if (this.subBackground != null)
            {
                if (this.GetTabByMainIndex(index).subTabs.Length > 0)
                {
                    this.subBackground.Show();
                }
                else
                {
                    this.subBackground.Hide();
                }
            }

            if (this.selectionLine != null)
            {
                // Index -1 (nothing selected yet) hides the main line. Otherwise the line moves
                // onto the main button and its border and back follow that entry's flags.
                if (index >= 0 && this.GetTabByMainIndex(index).main.showSelectionLine == true)
                {
                    this.selectionLine.Show();
                    this.selectionLine.MoveTo(this.GetTabByMainIndex(index).main.button.GetRectTransform(), false);
                    this.selectionLine.ShowGraphics(
                        this.GetTabByMainIndex(index).main.showSelectionLineBorder, 
                        this.GetTabByMainIndex(index).main.showSelectionLineBack);
                }
                else
                    this.selectionLine.Hide();

                // The sub line and the sub arrow keys are only updated inside the main
                // selection-line branch. subIndex -1 hides both arrows.
                if (this.selectionSubLine != null)
                {
                    if (subIndex < 0)
                    {
                        this.subLeft.Hide();
                        this.subRight.Hide();
                    }
                    else
                    {
                        this.subLeft.Show();
                        this.subRight.Show();
                    }
                    if (subIndex >= 0 && this.GetSubTabByIndex(index, subIndex).showSelectionLine == true)
                    {
                        this.selectionSubLine.Show();
                        this.selectionSubLine.MoveTo(this.GetSubTabByIndex(index, subIndex).button.GetRectTransform(), false);
                        this.selectionSubLine.ShowGraphics(
                            this.GetSubTabByIndex(index, subIndex).showSelectionLineBorder,
                            this.GetSubTabByIndex(index, subIndex).showSelectionLineBack);
                    }
                    else
                        this.selectionSubLine.Hide();
                }
            }
        }
    }
}
