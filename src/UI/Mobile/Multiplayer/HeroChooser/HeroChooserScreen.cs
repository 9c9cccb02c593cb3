/*
 * Runs the pre-match hero choice. On show it resets its flags and the room's ready states,
 * subscribes to room updates and destruction, refreshes, and auto-picks the first playable hero
 * for non-spectators. LateUpdate counts the timer down and feeds it to ReadyComponent, which calls
 * DoForceReady when it reaches zero. Every room update runs UpdateAll, which opens WaitingScreen
 * once when all players are ready, guarded by loadingMatch. Hero picks are sent with
 * room.UpdateHero, and the ready button toggles the local ready state.
 */
using BRINOLIO.Managers;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.UI.BattlePreparing.Waiting;
using BRINOLIO.UI.Mobile.Multiplayer.HeroChooser.Components;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using Time = UnityEngine.Time;

namespace BRINOLIO.UI.Mobile.Multiplayer.HeroChooser
{
    public class HeroChooserScreen : HeroChooserScreenBase
    {

        /// <summary>
        /// Countdown length in seconds, since LateUpdate subtracts Time.deltaTime; 30 gives a
        /// 30-second choice window.
        /// </summary>
        public float timeValue = 30f;

        private ButtonComponent backButton;
        private HeroesChooserComponent heroesChooserComponent;
        private SlotsComponent slotsComponent;
        private ReadyComponent readyComponent;

        private float timer;
        private bool loadingMatch;
        private bool forcedReady;

        public override void OnInit()
        {

            base.OnInit();

            this.GetLayoutComponent(out this.heroesChooserComponent);
            this.GetLayoutComponent(out this.slotsComponent);
            this.GetLayoutComponent(out this.readyComponent);

            this.GetLayoutComponent(out this.backButton);
            this.backButton.SetCallback(this.DoClose);

            // The chooser is shown explicitly in OnShowBegin and hidden by SetInfo, rather than
            // appearing with the layout.
            this.heroesChooserComponent.showOnStart = false;

        }

        public override void OnShowBegin()
        {

            base.OnShowBegin();

            this.loadingMatch = false;
            this.forcedReady = false;

            this.timer = this.timeValue;
            this.heroesChooserComponent.Show();

            var room = CustomGameManager.GetRoom();
            // Ready states are reset before the events are registered and before UpdateAll checks
            // IsAllReady.
            room.ResetReadyStates();

            this.RegisterEvents();
            this.UpdateAll();

            if (room.localClientType != UI.Menu.MultiplayerCustomTab.ClientType.Spectator)
            {

                // This runs after UpdateAll has built the hero rows, which ClickOnFirstAvailable
                // walks.
                this.heroesChooserComponent.ClickOnFirstAvailable(SocialUtils.GetActive().GetLocalProfile());

            }

        }

        public override void OnHideBegin()
        {
            
            base.OnHideBegin();
            
            this.UnregisterEvents();
            
        }

        public void RegisterEvents()
        {

            var room = CustomGameManager.GetRoom();
            room.RegisterUpdate(this.UpdateAll);
            room.RegisterDestroy(this.OnDestroyRoom);
            
            // Callbacks are set on every show, and readyComponent's SetCallbacks also resolves its
            // button before LateUpdate starts calling SetInfo.
            this.readyComponent.SetCallbacks(this.ApplyReady, this.DoForceReady);
            this.heroesChooserComponent.SetCallbacks(null, this.ApplyHeroChange);

        }

        public void UnregisterEvents()
        {
            
            var room = CustomGameManager.GetRoom();
            // The room may already be gone here, so unsubscribing is skipped while the component
            // callbacks are still cleared.
            if (room != null)
            {
                room.UnregisterUpdate(this.UpdateAll);
                room.UnregisterDestroy(this.OnDestroyRoom);
            }

            this.readyComponent.SetCallbacks(null, null);
            this.heroesChooserComponent.SetCallbacks(null, null);

        }

        public void DoClose()
        {

            // Disconnect first, then destroy the room in the completion callback; the
            // OnDestroyRoom handler registered on the room hides this screen.
            MultiplayerManager.Disconnect(() =>
            {

                CustomGameManager.DestroyCurrentRoom(null);

            });

        }

        private void OnDestroyRoom()
        {

            this.Hide();

        }

        public void UpdateAll()
        {

            this.SetInfo(SocialUtils.GetActive().GetLocalProfile());

            var room = CustomGameManager.GetRoom();
            // loadingMatch makes later updates skip this block, so WaitingScreen is opened only
            // once per show.
            if (room.IsAllReady() && this.loadingMatch == false)
            {

                // Setting the timer to 0 stops the LateUpdate countdown. SetInfo(0) switches to
                // the started view and, for non-spectators, triggers DoForceReady.
                this.timer = 0f;
                this.readyComponent.SetInfo(this.timer);
                this.heroesChooserComponent.Hide();

                this.loadingMatch = true;

                Debug.Log("FlowLoadingMatch");
                WindowSystem.Show<WaitingScreen>((x) => {

                    x.OnParametersPass(room.matchingParameters, room.matchingResult);

                });

            }

        }

        public void SetInfo(IProfile profile)
        {

            var room = CustomGameManager.GetRoom();
            var slot = room.GetMySlot();
            if (slot != null)
            {

                this.heroesChooserComponent.UpdateHeroView(profile, slot.userInfo.hero.clientId);
                // The chooser stays hidden once ready was forced or the match is loading, even
                // though the rows are still refreshed.
                if (this.forcedReady == false && this.loadingMatch == false) this.heroesChooserComponent.Show();
                else this.heroesChooserComponent.Hide();

            } else
            {

                this.heroesChooserComponent.Hide();

            }
            
            this.slotsComponent.SetInfo(room);

        }

        public void ApplyHeroChange(HeroesManager.HeroItem heroItem)
        {

            Debug.Log("ApplyHeroChange: " + heroItem.info.clientId);

            var room = CustomGameManager.GetRoom();
            room.UpdateHero(heroItem.info.clientId);

        }

        public void DoForceReady()
        {

            Debug.Log("DoForceReady");
            this.forcedReady = true;
            this.heroesChooserComponent.Hide();
            CustomGameManager.SetReady(true);

        }

        public void ApplyReady()
        {

            Debug.Log("ApplyReady");
            CustomGameManager.ToggleReadyState();

        }

        /// <summary>
        /// The timer only counts down while the screen is visible and the timer is above zero. For
        /// example, at 0.01 with a delta of 0.016 it becomes -0.006, SetInfo receives a
        /// non-positive value once, and the countdown stops on later frames.
        /// </summary>
        public void LateUpdate()
        {

            if (this.IsVisible() == true)
            {

                if (this.timer > 0f)
                {
                    
                    this.timer -= Time.deltaTime;
                    this.readyComponent.SetInfo(this.timer);

                }

            }
            
        }
        
    }

}
