/*
 * One mission point on the campaign map. Init reads the point's opened and completed state from
 * CampaignManager. It hides every status linker at once and then shows the set for that state:
 * completed shows completed, mode, number and complexity; opened shows current and mode; otherwise
 * notCompleted. Load on show start and Unload on hide end fetch and release the linked assets for
 * the same state. MapComponent calls Init, LateInit, Reset and ShowAnimation in that order; the
 * button and navigation callbacks route back to it.
 */
using System;
using System.Linq;
using UnityEngine;
using BRINOLIO.Database;
using BRINOLIO.Managers;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.Menu.CampaignTab.Components.Map {
    public class PointComponent : WindowComponent {
        [Header("Point Component")]
        public ButtonComponent button;
        public GameObject fogOfWar;
        public MapBaseInfo map;
        public MapBaseInfo nextMap;
        
        [Header("Connections")]
        public Boolean needToCompleteAllPrevious;
        public PointComponent[] next;
        public PointComponent[] prev;
        
        [Header("Linkers")]
        public LinkerComponent notCompleted;
        public LinkerComponent completed;
        public LinkerComponent current;
        public LinkerComponent missionMode;
        public LinkerComponent missionNumber;
        public LinkerComponent missionComplexity;

        private Boolean isOpened;
        private Boolean isCompleted;
        
        private CampaignMapInfo campaignInfo;
        private Action<PointComponent> onClick;
        private Action<PointComponent> onCenterMap;
        
        public Single splinePointsShowTime = 0.5f;
        /// <summary>
        /// Returned by MapComponent.GetNextMapInfo as the upper difficulty for the following map.
        /// </summary>
        public AIComplexity maxComplexity = AIComplexity.Expert;
        
        public void Init(CampaignMapInfo campaignInfo, Action<PointComponent> onClick, Action<PointComponent> onCenterMap) {
            this.campaignInfo = campaignInfo;
            this.onCenterMap = onCenterMap;
            this.onClick = onClick;
            
            this.isOpened = CampaignManager.IsOpened(campaignInfo, this);
            // Any complexity counts, so a mission finished at any difficulty counts as completed.
            this.isCompleted = CampaignManager.IsCompleted(campaignInfo, this.map, AIComplexity.Any);
            
            // Every linker is hidden immediately before the state is applied, so a re-Init does
            // not leave markers from an earlier state visible.
            if (this.notCompleted != null) this.notCompleted.Hide(immediately: true);
            if (this.completed != null) this.completed.Hide(immediately: true);
            if (this.current != null) this.current.Hide(immediately: true);
            if (this.missionMode != null) this.missionMode.Hide(immediately: true);
            if (this.missionNumber != null) this.missionNumber.Hide(immediately: true);
            if (this.missionComplexity != null) this.missionComplexity.Hide(immediately: true);
            
            if (isCompleted == true) {
                if (this.completed != null) {
                    this.completed.Load();
                    this.completed.Show();
                }

                if (this.missionMode != null) {
                    this.missionMode.Load();
                    this.missionMode.Show();
                }
                
                if (this.missionNumber != null) {
                    this.missionNumber.Load();
                    this.missionNumber.Show();
                }
                
                if (this.missionComplexity != null) {
                    this.missionComplexity.Load();
                    this.missionComplexity.Show();
                }
            } else if (isOpened == true) {
                if (this.current != null) {
                    this.current.Load();
                    this.current.Show();
                }

                if (this.missionMode != null) {
                    this.missionMode.Load();
                    this.missionMode.Show();
                }
            } else {
                if (this.notCompleted != null) {
                    this.notCompleted.Load();
                    this.notCompleted.Show();
                }
            }
            
            // Locked points get a disabled button; OnClick also checks the same state.
            this.button.SetEnabledState(isOpened || isCompleted);
            this.button.SetCallback(this.OnClick);
            // Moving onto this point by navigation asks the map to scroll to it.
            this.button.NavigationAddCallbackEnter(this.OnNavigationEnter);
        }

        public override void OnDeinit(Action callback) {
            base.OnDeinit(callback);
            
            this.onCenterMap = null;
            this.onClick = null;
        }

        public override void OnShowBegin() {
            base.OnShowBegin();
            
            this.Load();
        }

        public override void OnHideEnd() {
            base.OnHideEnd();
            
            this.Unload();
        }

        void OnNavigationEnter() {
            this.onCenterMap?.Invoke(this);
        }

        void Load() {
            if (isCompleted == true) {
                // A null callback just loads the asset; only the complexity marker needs setup
                // after loading.
                if (this.completed != null) this.completed.GetAsync<WindowComponent>(null);
                if (this.missionMode != null) this.missionMode.GetAsync<WindowComponent>(null);
                if (this.missionNumber != null) this.missionNumber.GetAsync<WindowComponent>(null);
                if (this.missionComplexity != null) {
                    // The best completed difficulty is read before the async load, and the
                    // callback configures the markers with it.
                    var complexity = CampaignManager.GetMaxCompletedComplexity(this.campaignInfo, this.map);
                    this.missionComplexity.GetAsync<PointComplexityComponent>((asset) => {
                        asset.Init(complexity);
                    });
                }
            } else if (isOpened == true) {
                if (this.current != null) this.current.GetAsync<WindowComponent>(null);
                if (this.missionMode != null) this.missionMode.GetAsync<WindowComponent>(null);
                if (this.missionNumber != null) this.missionNumber.GetAsync<WindowComponent>(null);
            } else {
                if (this.notCompleted != null) this.notCompleted.GetAsync<WindowComponent>(null);
            }
        }

        void Unload() {
            // All linkers are released regardless of state, since the state may have changed since
            // Load.
            if (this.notCompleted != null) this.notCompleted.Unload();
            if (this.completed != null) this.completed.Unload();
            if (this.current != null) this.current.Unload();
            if (this.missionMode != null) this.missionMode.Unload();
            if (this.missionNumber != null) this.missionNumber.Unload();
            if (this.missionComplexity != null) this.missionComplexity.Unload();
        }

        public MapBaseInfo GetNextMap() {
            // The explicit nextMap wins; otherwise the first next point's map is used, and null is
            // returned when there are no connections.
            return this.nextMap != null ? this.nextMap : this.next.Length > 0 ? this.next[0].map : null;
        }

        public Boolean IsCurrent() {
            // Tutorial maps are never current, so the map does not center on them.
            return this.isCompleted == false && this.isOpened == true && this.map.preferences.tutorial == false;
        }

        public void LateInit() {
            if (this.fogOfWar != null) {
                // Fog covers only points that are neither opened nor completed.
                if (this.isOpened == true || this.isCompleted == true) {
                    this.fogOfWar.SetActive(false);
                } else {
                    this.fogOfWar.SetActive(true);
                }
            }
        }
        
        public void Reset() {
        }

        public void ShowAnimation(Boolean immediately) {
            var delay = this.splinePointsShowTime;
            if (this.isCompleted == true || this.isOpened == true) {
                // Available points appear after splinePointsShowTime with their animation reset;
                // the immediately flag skips the animation for non-current points.
                this.Show(AppearanceParameters.Default().ReplaceImmediately(immediately).ReplaceResetAnimation(true).ReplaceDelay(delay));
            } else {
                // Locked points are hidden.
                this.Hide(true);
            }
        }
        
        void OnClick() {

            if (this.isOpened == true || this.isCompleted == true) {
                this.onClick?.Invoke(this);
            }
        }
    }
}
