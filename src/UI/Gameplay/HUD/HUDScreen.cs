/*
 * Drives the in-battle HUD: on init it finds its layout components and containers by tag,
 * subscribes to the current battle's building-menu input, end-game event and the Start key, then
 * calls Pause until StartCount's countdown ends and calls Resume. OnLoadEnd fills the players bar,
 * loads one hero view per player into a corner slot and wires the local player's skill buttons and
 * drag callbacks. Selecting a point stores it in selectedPoint and point and listens to that
 * point's upgrade events so the building menu stays current, while OnResetPoint removes those
 * listeners. The army percent chooser sends its value on to the battle input.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.HUD.Components;
using BRINOLIO.Database;
using BRINOLIO.Database.EnergySkills;
using BRINOLIO.Database.Map;
using UICorner = BRINOLIO.Database.MapInfo.UICorner;
using BRINOLIO.Managers;
using BRINOLIO.UI.Character.Chooser;
using ME;
using ME.Events;
using Languages = UnityEngine.UI.Windows.Plugins.Localization.Languages;
using LocalizationKey = UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey;
using BRINOLIO.Gameplay.Modules.Mods;
using BRINOLIO.Gameplay.Scene;
using BRINOLIO.Gameplay.Modules.Input;
using BRINOLIO.Database.Input;
using Action = System.Action;
using BRINOLIO.Managers.Input;

namespace BRINOLIO.UI.Gameplay.HUD {

   public class HUDScreen : HUDScreenBase {

      /// <summary>
      /// Applied with false (back) and with true (front, innerCamerasFront) on every show begin and
      /// every camera reset.
      /// </summary>
      public Camera[] innerCamerasBack;
      public Camera[] innerCamerasFront;
      /// <summary>
      /// Prefabs loaded into the heroLayouts slot of the same index; the length sets how many hero
      /// containers OnInit looks up, using tags[i], so tags needs at least as many entries.
      /// </summary>
      public HeroInfoComponent[] heroViews;
      public Camera effectCamera;
      /// <summary>
      /// Container tags of the hero slots, indexed as InitPlayers maps corners: 0 RightBottom, 1
      /// LeftBottom, 2 LeftTop, 3 RightTop.
      /// </summary>
      public LayoutTag[] tags = new LayoutTag[] { LayoutTag.Tag6, LayoutTag.Tag11, LayoutTag.Tag12, LayoutTag.Tag13 };
      /// <summary>
      /// Texts for the last seconds of the countdown, indexed by remaining seconds; with three
      /// keys, 0, 1 and 2 show a key while 3 or more show the plain number.
      /// </summary>
      public LocalizationKey[] keyCountLocalization;

      HUDControllerComponent controller;
      PercentChooser percent;
      PlayersBarComponent playersBar;
      BuildingMenuComponent buildingMenu;
      RectTransform buildingMenuRect;
      HeroSkillsComponent heroSkills;
      CounterComponent counter;
      TimeComponent timeToEndGame;
      ButtonComponent openMenuButton;
      public NetworkConnection networkConnection;

      WindowLayoutElement percentContainer;
      WindowLayoutElement gameplayContainer;
      WindowLayoutElement quitContainer;
      WindowLayoutElement replayContainer;
      WindowLayoutElement counterContainer;
      WindowLayoutElement[] heroLayouts;

      /// <summary>
      /// Holds the hero views whose load callback has run; ApplyBattleFlags walks it, and each view
      /// also applies the battle's current flags itself when it loads.
      /// </summary>
      public List<HeroInfoComponent> activeHeroViews;

      public class OnBuildingMenuShown : SimpleEvent<BuildingMenuComponent> { }
      public class OnBuildingMenuHidden : SimpleEvent<BuildingMenuComponent> { }

      /// <summary>
      /// Raised just before the building menu is filled and shown, and after TryToHideBuildingMenu
      /// hides it.
      /// </summary>
      public OnBuildingMenuShown onBuildingMenuShown = new OnBuildingMenuShown();
      public OnBuildingMenuHidden onBuildingMenuHidden = new OnBuildingMenuHidden();
      /// <summary>
      /// The point whose base module events this screen listens to, or null; the upgrade and value
      /// handlers compare indexes against it to ignore other points.
      /// </summary>
      private PointInfo selectedPoint = null;
      /// <summary>
      /// Scene point of the current selection, passed to the building menu on refresh; OnResetPoint
      /// leaves it set.
      /// </summary>
      private Point point = null;
      private List<BuildingInfo> buildings = null;

      /// <summary>
      /// Key for tweens bound to the building menu; TryToHideBuildingMenu removes every tween under
      /// it before deciding whether to hide.
      /// </summary>
      private readonly object buildingMenuTag = new object();

      public override void OnInit() {

         WeakReferenceInfo.Register<HUDScreen>(this);

         base.OnInit();

         this.GetLayoutComponent<HUDControllerComponent>(out this.controller);
         this.GetLayoutComponent<PercentChooser>(out this.percent);
         this.GetLayoutComponent<PlayersBarComponent>(out this.playersBar);
         this.GetLayoutComponent<BuildingMenuComponent>(out this.buildingMenu);
         this.GetLayoutComponent<HeroSkillsComponent>(out this.heroSkills);
         this.GetLayoutComponent<CounterComponent>(out this.counter);
         this.GetLayoutComponent<TimeComponent>(out this.timeToEndGame);
         this.GetLayoutComponent<ButtonComponent>(out this.openMenuButton, LayoutTag.Tag16);
         this.GetLayoutComponent<NetworkConnection>(out this.networkConnection);

         this.percentContainer = this.GetLayoutContainer(LayoutTag.Tag2);
         this.gameplayContainer = this.GetLayoutContainer(LayoutTag.Tag10);
         this.quitContainer = this.GetLayoutContainer(LayoutTag.Tag7);
         this.replayContainer = this.GetLayoutContainer(LayoutTag.Tag9);
         this.counterContainer = this.GetLayoutContainer(LayoutTag.Tag14);
         this.buildingMenuRect = this.GetLayoutContainer(LayoutTag.Tag5).transform as RectTransform;

         if (this.openMenuButton != null) {
            this.openMenuButton.SetCallback(this.OnBackAction);
         }

         int heroViewsLen = this.heroViews.Length;
         this.heroLayouts = new WindowLayoutElement[heroViewsLen];
         for (int i = 0; i < heroViewsLen; ++i) {
            this.heroLayouts[i] = this.GetLayoutContainer(this.tags[i]);
         }

         // Without a current battle none of the subscriptions, the percent callback, the shown
         // containers or the Pause below happen.
         if (Battle.current == null) return;
         if (Battle.current.input != null) {

            Battle.current.input.onHideBuildingMenu.AddListener(this.OnResetPoint);
            Battle.current.input.onShowBuildingMenu.AddListener(this.OnSelectPoint);
            Battle.current.input.onToggleBuildingMenu.AddListener(this.OnTogglePoint);
            Battle.current.input.onTryToHideBuildingMenu.AddListener(this.TryToHideBuildingMenu);

            // Added only when the battle has input, matching the removal in OnDeinit.
            Battle.current.gameMod.onPlayerEndGame.AddListener(this.OnPlayerEndGame);

         }

         Manager.AddCallback(InputPlayerIndex.Main, Manager.InputKey.Start, this.OnOptionKey);

         this.percent.SetCallback(this.OnPercentChanged);

         this.controller.Show();
         this.counterContainer.Show();
         this.GetLayoutContainer(LayoutTag.Tag1).gameObject.SetActive(true);

         // Paired with Resume at the end of StartCount or, in editor mode, in OnLoadEnd.
         this.Pause();

      }

      /// <summary>
      /// Removes what OnInit added; the Start key callback is removed even when no battle is
      /// current.
      /// </summary>
      public override void OnDeinit(Action callback) {

         base.OnDeinit(callback);

         Manager.RemoveCallback(InputPlayerIndex.Main, Manager.InputKey.Start, this.OnOptionKey);

         if (Battle.current == null) return;
         if (Battle.current.input != null) {

            Battle.current.input.onShowBuildingMenu.RemoveListener(this.OnSelectPoint);
            Battle.current.input.onToggleBuildingMenu.RemoveListener(this.OnTogglePoint);
            Battle.current.input.onHideBuildingMenu.RemoveListener(this.OnResetPoint);
            Battle.current.input.onTryToHideBuildingMenu.RemoveListener(this.TryToHideBuildingMenu);

            Battle.current.gameMod.onPlayerEndGame.RemoveListener(this.OnPlayerEndGame);

         }

      }

      public override void OnShowBegin() {

         base.OnShowBegin();

         if (this.openMenuButton != null) this.openMenuButton.Show();

         this.HideShowControls();

         {

            // OnCameraReset applies both sets again so the inner cameras follow a camera reset.
            this.ApplyInnerCameras(this.innerCamerasBack, false);
            this.ApplyInnerCameras(this.innerCamerasFront, true);

         }

      }

      public override void OnCameraReset() {

         base.OnCameraReset();

         this.ApplyInnerCameras(this.innerCamerasBack, false);
         this.ApplyInnerCameras(this.innerCamerasFront, true);

      }

      public override void OnShowEnd() {

         base.OnShowEnd();

         // Repeats the control switch after the show ends and refreshes morale values on the
         // players bar.
         this.HideShowControls();
         this.playersBar.UpdateMoraleValues();

      }

      /// <summary>
      /// Start key handler; the direction is not read and the key acts like the open menu button.
      /// </summary>
      void OnOptionKey(Vector2 dir) {

         this.OnBackAction();

      }

      /// <summary>
      /// In editor mode the given flags are replaced outright by NoSkills, ShowAllClouds and
      /// NoPercentChooser before anything is applied.
      /// </summary>
      public void ApplyBattleFlags(BattleFlags prefs) {

         if (Battle.current.HasMode(Battle.Mode.Editor)) {

            prefs = BattleFlags.NoSkills | BattleFlags.ShowAllClouds | BattleFlags.NoPercentChooser;

         }

         if (Battle.current.HasMode(Battle.Mode.Spectator)) {

            this.quitContainer.Show();

         }

         // Skills show only outside spectator mode and when NoSkills is absent or ShowMySkills is
         // set for a local, non-bot player; && binds tighter than ||, so NoSkills plus
         // ShowMySkills for a local human still shows them.
         this.heroSkills.ShowHide(!Battle.current.HasMode(Battle.Mode.Spectator) && (!prefs.ContainsMask(BattleFlags.NoSkills) || prefs.ContainsMask(BattleFlags.ShowMySkills) && Battle.current.players.me.isLocal && !Battle.current.players.me.isBot));
         // HideShowPercent reads the battle's own flags, not prefs, so the editor override above
         // does not hide the percent chooser here.
         this.HideShowPercent();

         foreach (var view in this.activeHeroViews) {

            view.ApplyBattleFlags(prefs);

         }

         this.playersBar.ApplyBattleFlags(prefs);

      }

      /// <summary>
      /// Replay swaps the gameplay controls for the replay controls; the counter is hidden either
      /// way and shown again only by StartCount.
      /// </summary>
      private void HideShowControls() {

         if (Battle.current.HasMode(Battle.Mode.Replay)) {

            this.gameplayContainer.Hide();
            this.replayContainer.Show();

         } else {

            this.gameplayContainer.Show();
            this.replayContainer.Hide();

         }

         this.counter.Hide();

      }

      private void HideShowPercent() {

         var prefs = Battle.current.GetFlags();
         Debug.Log(prefs + " :: " + BattleFlagsExtensions.ContainsMask(prefs, BattleFlags.NoPercentChooser));
         // Shown only when the battle flags lack NoPercentChooser and the battle is not a replay;
         // OnPlayerEndGame adds that flag so later calls keep it hidden.
         this.percentContainer.ShowHide(!BattleFlagsExtensions.ContainsMask(prefs, BattleFlags.NoPercentChooser) && !Battle.current.HasMode(Battle.Mode.Replay));

      }

      /// <summary>
      /// Coroutine that shows the pre-start countdown, yielding once per frame until the battle
      /// status is Started or no battle is current, then resumes the screen and hides the counter.
      /// With no seconds left and a started battle it resumes at once.
      /// </summary>
      public System.Collections.Generic.IEnumerator<byte> StartCount() {

         int seconds = Battle.current.GetSecondsToStart();

         this.counter.SetMod(Battle.current.parameters.common.winMode);
         this.counter.SetCounterValue(seconds, seconds);

         // The saved army percent is applied with force before the chooser's visibility is
         // decided.
         this.percent.SetValue(UsersManager.instance.settings.GetArmyPercent(), force: true);
         this.HideShowPercent();

         if (seconds > 0 || (Battle.current != null && Battle.current.status != Battle.Status.Started)) {

            this.counter.Show();

            while (Battle.current != null && Battle.current.status != Battle.Status.Started) {

               seconds = Battle.current.GetSecondsToStart();
               // Time past zero is clamped so the wait after the timer runs out shows key 0; for
               // example -3 becomes 0.
               if (seconds < 0) seconds = 0;

               // With five keys, 4 shows keyCountLocalization[4], while 7 falls through to the
               // plain number.
               if (seconds >= 0 && seconds <= this.keyCountLocalization.Length - 1) {

                  this.counter.SetCounterText(this.keyCountLocalization[seconds], seconds);

               } else {

                  this.counter.SetCounterValue(seconds, seconds);

               }


               // A Unity coroutine treats a yielded plain value as a wait of one frame.
               yield return 0;

            }

         }

         this.Resume();
         this.counter.Hide();

      }

      /// <summary>
      /// Picks the popup variant for the battle: replay first, then for a started battle a
      /// campaign, local or real match variant. A battle that exists but has not started and is no
      /// replay gets nothing.
      /// </summary>
      public void OnBackAction() {

         if (Battle.current == null) return;

         if (Battle.current.HasMode(Battle.Mode.Replay)) {

            this.FlowPopupMenu(BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen.Variant.InReplay, true);

         } else if (Battle.current.status == Battle.Status.Started) {

            if (Battle.current != null && Battle.current.HasMode(Battle.Mode.Replay) == false &&
                Battle.current.players != null && Battle.current.skills != null) {

               var player = Battle.current.players.me;
               // When CancelAll reports a cancel for the local player, the press ends there, so a
               // press during a skill cancels it instead of opening the menu.
               if (player != null && Battle.current.skills.CancelAll(player)) {

                  return;

               }

            }

            // Emulator matches are split by whether a campaign is active.
            if (Battle.current.matchingParameters.emulator == true) {

               if (CampaignManager.IsActive() == true) {

                  this.FlowPopupMenu(BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen.Variant.InCampaign, true);

               } else {

                  this.FlowPopupMenu(BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen.Variant.InLocalMatch, true);

               }

            } else {

               // In a started match that is not an emulator match, leaving is offered as a
               // InRealMatch popup.
               this.FlowPopupMenu(BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen.Variant.InRealMatch, false);

            }

         }

      }

      public HUDControllerComponent GetController() {

         return this.controller;

      }

      public void OnLoadBegin(Action callback) {

         // A null point makes OnResetPoint also try to hide the building menu before the loader
         // continues.
         this.OnResetPoint(point: null);
         callback.Invoke();

      }

      /// <summary>
      /// Sets up players bar, hero views and skill bar from the loaded battle, then starts the
      /// countdown; editor mode skips the countdown and resumes at once.
      /// </summary>
      public void OnLoadEnd() {

         this.playersBar.Init(Battle.current.players.players);

         this.InitPlayers(Battle.current.players.players);

         this.heroSkills.Init(Battle.current.players.me, Battle.current.players.me.heroInfo, this.OnUseSkill);
         this.heroSkills.InitDragCallbacks(this.OnSkillBeginDrag, this.OnSkillDrag, this.OnSkillCancelDrag, this.OnSkillDragComplete);
         this.heroSkills.RefreshItems(Battle.current.players.me);

         if (Battle.current.HasMode(Battle.Mode.Editor) == false) {

            base.StartCoroutine(this.StartCount());

         } else {

            this.Resume();

         }

      }

      /// <summary>
      /// Slot index and use flag are not read; nothing happens while the local player is dead.
      /// </summary>
      private void OnUseSkill(int slotIndex, SkillData skillData, bool use) {

            if (Battle.current.players.me.dead == true) return;

            Battle.current.players.me.UseSkill(skillData);

            // After joystick input the battle root gets EnableJoystickInputPosition called.
            if (JoystickInputModule.lastInputSource == InputSource.Joystick) Battle.current.GetRoot().EnableJoystickInputPosition();

      }

      /// <summary>
      /// The four drag handlers forward to the local player alike and each returns while the player
      /// is dead, so a drag begun before death gets no end or cancel afterwards.
      /// </summary>
      private void OnSkillBeginDrag(int slotIdx, SkillData skillData, UnityEngine.Vector2 position) {

         var player = Battle.current.players.me;
         if (player.dead == true) return;

         player.OnSkillBeginDrag(skillData, position);

      }

      public void OnUnload() {

      }

      private void OnSkillDrag(int slotIdx, SkillData skillData, UnityEngine.Vector2 position) {

         var player = Battle.current.players.me;
         if (player.dead == true) return;

         player.OnSkillDrag(skillData, position);

      }

      private void OnSkillCancelDrag(int slotIdx, SkillData skillData) {

         var player = Battle.current.players.me;
         if (player.dead == true) return;

         player.OnSkillCancelDrag(skillData);

      }

      private void OnSkillDragComplete(int slotIdx, SkillData skillData, UnityEngine.Vector2 position) {

         var player  = Battle.current.players.me;
         if (player.dead == true) return;

         player.OnSkillEndDrag(skillData, position);

      }

      public void AddLayer(RectTransform layer) {

         this.controller.AddLayer(layer);

      }

      /// <summary>
      /// The player argument is not read. The gameplay controls and percent chooser are hidden, and
      /// NoPercentChooser is added so HideShowPercent keeps the chooser hidden.
      /// </summary>
      public void OnPlayerEndGame(Player player) {

         this.gameplayContainer.Hide();
         // Quit is offered only outside a campaign, in a started battle with more than two
         // players, for example three or four.
         if (CampaignManager.IsActive() == false && Battle.current.status == Battle.Status.Started && Battle.current.players.players.Length > 2) {

            this.quitContainer.Show();

         }

         this.percent.Hide();

         Battle.current.AddFlags(BattleFlags.NoPercentChooser);

      }

      public void InitPlayers(Player[] players) {

         // A new list replaces any earlier one, so views from a previous call are no longer
         // reached by ApplyBattleFlags.
         this.activeHeroViews = new List<HeroInfoComponent>();
         for (int i = 0; i < players.Length; i++) {

            var player = players[i];
            var playerColorInfo = Battle.current.map.GetPlayerByColor(player.info.color);

            int cornerIndex = 0;

            // A corner fixes the slot regardless of player order. With Auto, the player's index is
            // used, so with four hero views a fifth uncornered player would be out of range.
            switch (playerColorInfo.uiCorner) {

               case UICorner.Auto:
                  cornerIndex = i;
                  break;

               case UICorner.RightBottom:
                  cornerIndex = 0;
                  break;

               case UICorner.LeftBottom:
                  cornerIndex = 1;
                  break;

               case UICorner.LeftTop:
                  cornerIndex = 2;
                  break;

               case UICorner.RightTop:
                  cornerIndex = 3;
                  break;

               default:
                  break;

            }

            // player and cornerIndex are declared inside the loop body, so each callback captures
            // its own values even if it runs after the loop.
            this.heroLayouts[cornerIndex].Load(this.heroViews[cornerIndex], (instance) => {

               instance.SetInfo(player.heroInfo, player, cornerIndex);
               this.activeHeroViews.Add(instance);

               // Flags applied before this view loaded reach it here.
               instance.ApplyBattleFlags(Battle.current.GetFlags());

            });

         }

      }

      public void SetPercent(float value) {

         // Changes under 0.01 are ignored, for example 0.505 against a current 0.5.
         if (Mathf.Abs(value - this.percent.GetValueNormalized()) < 0.01f) return;

         this.percent.SetValue(value, true);

         // The value read back from the chooser, not the argument, is what OnPercentChanged passes
         // on.
         var currentPercent = this.percent.GetValueNormalized();

         this.OnPercentChanged(currentPercent);

      }

      /// <summary>
      /// Clamped to 0..1, so 0.95 plus 0.1 gives 1.0; a resulting change under 0.01 is then dropped
      /// by SetPercent.
      /// </summary>
      public void AddPercent(float value) {

         var currentPercent = this.percent.GetValueNormalized();
         currentPercent += value;
         currentPercent = Mathf.Clamp01(currentPercent);

         this.SetPercent(currentPercent);

      }

      public float GetPecent() {

         return this.percent.GetValueNormalized();

      }

      /// <summary>
      /// Serves as the chooser's callback and is called by SetPercent; it ignores its argument,
      /// re-applies the chooser's own normalized value and sends it to the battle input.
      /// </summary>
      public void OnPercentChanged(float value) {

         if (Battle.current == null || Battle.current.input == null) return;
         var currentPercent = this.percent.GetValueNormalized();
         this.percent.SetValue(currentPercent, true);
         if (Battle.current != null) Battle.current.input.OnPercentChanged(currentPercent);

      }

      /// <summary>
      /// Begin and end of an upgrade rebuild the menu of the selected point with forced set; events
      /// of other points are dropped by index.
      /// </summary>
      public void OnUpgradeBegin(PointInfo point) {

         if (this.selectedPoint == null || (this.selectedPoint.index != point.index)) return;
         this.OnSelectPoint(point.viewController, true);

      }

      public void OnUpgradeEnd(PointInfo point) {

         if (this.selectedPoint == null || (this.selectedPoint.index != point.index)) return;
         this.OnSelectPoint(point.viewController, true);

      }

      public void OnUpgradeProgress(PointInfo point, float value) {

         if (this.selectedPoint == null || (this.selectedPoint.index != point.index)) return;
         this.buildingMenu.SetProgress(this, this.selectedPoint, value);

      }

      public void OnValueChanged(PointInfo point) {

         // A value change only refreshes the menu items.
         if (this.selectedPoint == null || (this.selectedPoint.index != point.index)) return;
         this.UpdateItems();

      }

      public void OnSelectPoint(Point point) {

         this.OnSelectPoint(point, forced: false);

      }

      public bool isMenuShown {

         get {

            return this.buildingMenu.IsVisible();

         }

      }

      /// <summary>
      /// Hides the menu only when it is visible and not waiting for an upgrade type; the callback
      /// gets whether it was visible, even when the wait kept it open.
      /// </summary>
      public void TryToHideBuildingMenu(System.Action<bool> callback = null) {

         global::TweenerGlobal.instance.removeTweens(this.buildingMenuTag);

         var hideRes = this.isMenuShown;
         if (hideRes == true && this.buildingMenu.awaitUpgradeType == PointInfo.Type.None) {

            this.buildingMenu.Hide();
            this.onBuildingMenuHidden.Invoke(this.buildingMenu);

         }

         if (callback != null) {

            callback.Invoke(hideRes);

         }

      }

      public void OnTogglePoint(Point point) {

         // A visible menu leads to a hide attempt and no selection; only a hidden menu selects the
         // point.
         this.TryToHideBuildingMenu((res) => {

            if (res == false) this.OnSelectPoint(point, forced: false);

         });

      }

      public void OnSelectPoint(Point point, bool forced) {

         var pointInfo = point.info as PointInfo;

         // Points without the upgrade menu flag, scoring points while their win mode is active,
         // and cave points are never selected.
         if (pointInfo.HasAllowFlag(PointInfo.AllowType.ShowUpgradeMenu) == false) return;

         // A non-forced re-select of the point that is already selected does nothing while the
         // menu is shown. The upgrade begin and end handlers pass forced = true so that the menu
         // is rebuilt anyway.
         if (forced == false && this.selectedPoint == pointInfo && this.isMenuShown == true) return;

         if (pointInfo.isDominationPoint == true && Battle.current.HasWinMode(ModType.Domination) == true) {

            return;

         }

         if (pointInfo.isKingOfTheHillPoint == true && Battle.current.HasWinMode(ModType.KingOfTheHill) == true) {

            return;

         }

         if (pointInfo.cave != null) {

            return;

         }

         // A non-null point drops the old point's listeners without closing the menu.
         this.OnResetPoint(point);

         this.selectedPoint = pointInfo;
         this.point = point;

         // These listeners stay until the next OnResetPoint, which every new selection calls
         // first, so only one point is followed at a time.
         this.selectedPoint.baseModule.onUpgradingProgress.AddListener(this.OnUpgradeProgress);
         this.selectedPoint.baseModule.onUpgradingBegin.AddListener(this.OnUpgradeBegin);
         this.selectedPoint.baseModule.onUpgradingEnd.AddListener(this.OnUpgradeEnd);
         this.selectedPoint.baseModule.onValueChanged.AddListener(this.OnValueChanged);

         var building = this.selectedPoint.baseModule.buildingInfo;
         this.buildings = ListPool<BuildingInfo>.Get();
         Battle.current.players.me.GetBuildingsList(building, this.buildings);
         
         // Only points owned by the local player show the menu; others stay selected with the menu
         // hidden.
         if (this.point.info.GetOwner() == Battle.current.players.me) {
            
            var pos = point.transform.position;
            // The menu moves to the point's world position but keeps its own z depth.
            pos.z = this.buildingMenuRect.position.z;
            this.buildingMenuRect.position = pos;

            this.ShowBuildingMenu(this.selectedPoint, this.buildings, this.point);
         
         } else {

            this.TryToHideBuildingMenu();

         }

         ListPool<BuildingInfo>.Release(this.buildings);

         this.UpdateItems();

      }

      void ShowBuildingMenu(PointInfo pointInfo, List<BuildingInfo> currentBuildings, Point currentPoint) {

         if (pointInfo.HasAllowFlag(PointInfo.AllowType.ShowUpgradeMenu) == false) return;
         // Points carrying a PointsCastBuilding modificator get no menu.
         if (pointInfo.HasAnyModificator<Database.EnergySkills.Modificators.PointsCastBuilding.Modificator>() == true) return;

         this.onBuildingMenuShown.Invoke(this.buildingMenu);
         this.buildingMenu.ShowBuildings(this, pointInfo, currentBuildings, currentPoint);
         this.buildingMenu.Show();

      }

      /// <summary>
      /// Drops the selection and its listeners; only a null point also hides the menu.
      /// </summary>
      public void OnResetPoint(Point point) {

         if (this.selectedPoint != null) {

            this.selectedPoint.baseModule.onUpgradingProgress.RemoveListener(this.OnUpgradeProgress);
            this.selectedPoint.baseModule.onUpgradingBegin.RemoveListener(this.OnUpgradeBegin);
            this.selectedPoint.baseModule.onUpgradingEnd.RemoveListener(this.OnUpgradeEnd);
            this.selectedPoint.baseModule.onValueChanged.RemoveListener(this.OnValueChanged);

         }

         if (point == null) {

            this.TryToHideBuildingMenu();

         }

         if (this.buildings != null) this.buildings.Clear();
         this.selectedPoint = null;

      }

      /// <summary>
      /// Rebuilds the local player's building list for the selected point and hands it to the menu;
      /// does nothing without a selection.
      /// </summary>
      private void UpdateItems() {

         if (this.selectedPoint == null) return;

         var building = this.selectedPoint.baseModule.buildingInfo;
         this.buildings = ListPool<BuildingInfo>.Get();
         Battle.current.players.me.GetBuildingsList(building, this.buildings);

         this.buildingMenu.UpdateItems(this, this.selectedPoint, this.buildings, this.point);

         ListPool<BuildingInfo>.Release(this.buildings);

      }

      public void SetTimeToEndGame(int time) {

         // Without a time component in the layout this does nothing; otherwise it shows the
         // component with the time.
         if (this.timeToEndGame == null)
            return;
         this.timeToEndGame.ShowHide(true);
         this.timeToEndGame.SetValue(time);
      }

      public HeroSkillsComponent GetHeroSkillsComponent() {

         return this.heroSkills;

      }

      /// <summary>
      /// TryToHideBuildingMenu hides the menu only while its awaitUpgradeType is
      /// PointInfo.Type.None.
      /// </summary>
      public void DontCloseUpgradeMenuUntilUpgrade(PointInfo.Type type) {
         this.buildingMenu.SetAwaitUpgradeType(type);
      }
		
   }

}
