using System;
using System.Linq;
using System.Text;
using BRINOLIO.Database;
using BRINOLIO.Database.Map;
using static BRINOLIO.Database.Skills.PointsHypnosis;
using BRINOLIO.Gameplay.HUD;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Modules.Gameplay;
using ME;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI.Windows;
using BRINOLIO.Gameplay.Scene.Components;

namespace BRINOLIO.Gameplay.Scene
{
  [Serializable]
  public class Point : SceneObject
  {

    [UnityEngine.Header("Visual")]
    public PointVisualComponent visual;
    public GameplayHUDComponent hud;
    public ParticleSystem coop;
    public ParticleSystem my;
    public ParticleSystemCached multiSelect;

    [NonSerialized]
    private Transform hudRoot;
    private bool started;

    /// <summary>
    /// Set from outside. CheckMultiselect compares it with lastMultiSelectValue each LateUpdate, so
    /// the particle effect is started or stopped only on the frame it changes.
    /// </summary>
    public bool multiSelectValue;
    private bool lastMultiSelectValue;

    // Delay to show value on show value without immediate parameter
    public float showValueDelay = 0.5f;

    // Value change timer
    private float showValueTimer = 0.1f;

    public void Init(MapPointsModule.PointInfo info, Transform hudRoot, Battle battle)
    {
      WeakReferenceInfo.Register(this);

      this.hudRoot = hudRoot;

      this.SetPosition(info.position);

      var hudTransform = this.hud.transform as RectTransform;
      hudTransform.anchoredPosition = Vector2.zero;
      this.hud.SetRoot(this.visual.hudPoint, this.hudRoot, battle,
                       (this.info as PointInfo).baseModule.buildingInfo.parameters.viewHudOffset);

      this.visual.Init(this.info as PointInfo);

      // UpdateValue reads this.info as PointInfo without a null check, so a PointInfo must already
      // be attached here.
      this.UpdateValue();

      // The "my" effect plays when the local player is the start owner. The "coop" effect plays in
      // COOP mode for a start owner allied with, but not equal to, the local player. Both effects
      // are stopped in LateUpdate once the battle starts.
      var owner = battle.players.GetByInfo(info.startOwner);
      if (battle.players.me.info == info.startOwner)
      {
        this.my.Play();
      }

      if (battle.parameters.common.mode == Mode.COOP &&
          battle.players.me != owner &&
          battle.players.InAlliance(battle.players.me, owner))
      {
        this.coop.Play();
      }


      this.multiSelect.Stop();

      this.InitEditorLog(info);

      // Cleared so the first LateUpdate after the battle reaches Started stops the start effects
      // again.
      this.started = false;
    }

    /// <summary>
    /// Only in editor mode: lists the domination and/or king-of-the-hill start and max values, one
    /// line each, in the HUD editor log. A point with neither kind passes null to clear the log.
    /// </summary>
    private void InitEditorLog(MapPointsModule.PointInfo info)
    {
      if (!Battle.current.HasMode(Battle.Mode.Editor))
      {
        return;
      }
      var pointValue = info.GetCurrentValues();
      StringBuilder builder = null;
      if (info.isDominationPoint)
      {
        builder = new StringBuilder();
        builder.AppendLine(
            $"Dmn: {pointValue.startDominationValue}/{pointValue.maxDominationValue}");
      }

      if (info.isKingOfTheHillPoint)
      {
        builder = builder ?? new StringBuilder();
        builder.AppendLine(
            $"KOH: {pointValue.startKingOfTheHillValue}/{pointValue.maxKingOfTheHillValue}");
      }

      if (builder != null)
      {
        this.hud.SetEditorLog(builder.ToString());
      }
      else
      {
        this.hud.SetEditorLog(null);
      }

    }

    /// <summary>
    /// Reapplies the HUD offset from the current building parameters. It returns silently when the
    /// info is not a PointInfo or has no building yet. Type, level and owner changes call it,
    /// because the building and its offset can change with them.
    /// </summary>
    public void RefreshPositions()
    {
      var info = this.info as PointInfo;
      if (info == null || info.baseModule.buildingInfo == null)
      {
        return;
      }
      var parameters = info.baseModule.buildingInfo.parameters;

      this.hud.hudItem.offset = parameters.viewHudOffset;
      this.hud.hudItem.Reposition();
    }

    public void LateInit(ShadowsModule shadowsModule)
    {
    }

    public void LateUpdate()
    {
      if (Battle.current == null)
        return;
      if (Battle.current.status == Battle.Status.Started)
      {
        if (this.started == false)
        {
          this.my.Stop();
          this.coop.Stop();
          this.started = true;
        }

        this.UpdateShowValueTimer();
        this.UpdateSosState();

        this.CheckMultiselect();
      }
    }

    private void CheckMultiselect()
    {
      if (this.multiSelectValue == this.lastMultiSelectValue)
        return;
      if (this.multiSelectValue)
      {
        this.multiSelect.Play();
      }
      else
      {
        this.multiSelect.Stop();
      }

      this.lastMultiSelectValue = this.multiSelectValue;
    }

    /// <summary>
    /// Example: ShowValue() sets 0.5, and frames of 0.2 s leave 0.3, then 0.1, then -0.1. On the
    /// third frame hud.Show(false) runs once. The timer then stays negative, so it does not fire
    /// again.
    /// </summary>
    private void UpdateShowValueTimer()
    {
      if (this.showValueTimer < 0)
        return;
      this.showValueTimer -= UnityEngine.Time.deltaTime;
      if (this.showValueTimer >= 0)
        return;
      this.hud.Show(false);
    }

    public bool isValueShown {
      get; private set;
    }

    /// <summary>
    /// Without immediately, only the timer is armed and the HUD appears after showValueDelay of
    /// started-battle time. With immediately, it shows at once with a reset animation.
    /// </summary>
    public void ShowValue(bool immediately = false)
    {
      this.isValueShown = true;

      if (immediately == false)
      {
        this.showValueTimer = this.showValueDelay;
        return;
      }

      var parameters = AppearanceParameters.Default();
      parameters = parameters.ReplaceResetAnimation(true).ReplaceImmediately(true);

      this.hud.Show(parameters);
    }

    public void HideValue(bool immediately = false)
    {
      this.isValueShown = false;
      this.hud.Hide(immediately);

      // -1 cancels any delayed show still pending from ShowValue.
      this.showValueTimer = -1;
    }

    #region Pointer event overrides
    public override void OnPointerReset()
    {
      this.visual.OnDeselect();
    }

    public override void OnPointerDown(PointerEventData.InputButton button)
    {
    }

    public override void OnPointerUp(PointerEventData.InputButton button)
    {
    }

    public override void OnPointerClick()
    {
      this.visual.OnSelect();
    }

    /// <summary>
    /// The base handling wins. Otherwise the press is taken by this point if it has a hypnosis
    /// Modificator skill whose newOwner is the local player, or a hypnosis energy modificator owned
    /// by the local player. DoPointerUp applies the same test.
    /// </summary>
    public override bool DoPointerDown(PointerEventData.InputButton button)
    {
      if (base.DoPointerDown(button) == true)
      {
        return true;
      }

      var pointModule = this.info as PointInfo;
      if (pointModule != null)
      {
        if (pointModule.values.skills.SkillsOfType<Modificator>().Any(
                x => x.newOwner == this.info.GetBattle().players.me) ||
            pointModule.HasAnyModificator<BRINOLIO.Database.EnergySkills.Modificators.PointsHypnosis.Modificator>(
                x => x.owner == this.info.GetBattle().players.me))
        {
          this.OnPointerDown(button);
          return true;
        }
      }

      return false;
    }

    public override bool DoPointerUp(PointerEventData.InputButton button)
    {
      if (base.DoPointerUp(button) == true)
      {
        return true;
      }

      var pointModule = this.info as PointInfo;
      if (pointModule != null)
      {
        if (pointModule.values.skills.SkillsOfType<Modificator>().Any(
                x => x.newOwner == this.info.GetBattle().players.me) ||
            pointModule.HasAnyModificator<BRINOLIO.Database.EnergySkills.Modificators.PointsHypnosis.Modificator>(
                x => x.owner == this.info.GetBattle().players.me))
        {
          this.OnPointerUp(button);
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Double-click upgrades the point for its owner's hero, issued as the local player. It does
    /// nothing without a PointInfo, an owner, an owner hero or the Upgrade allow flag.
    /// </summary>
    public override void OnPointerDoubleClick()
    {
      var point = this.info as PointInfo;
      if (point == null)
      {
        return;
      }

      var owner = point.GetOwner();
      if (owner == null)
      {
        return;
      }

      HeroInfo heroInfo = owner.heroInfo;
      if (heroInfo == null)
      {
        return;
      }

      if ((point.HasAllowFlag(PointInfo.AllowType.Upgrade) == false))
      {
        return;
      }

      point.baseModule.UpgradeTo(owner.GetBuildingInfo(point.baseModule.buildingInfo.parameters.GetUpgrade(heroInfo)), Battle.current.players.me, true);
    }
    #endregion

    /// <summary>
    /// Refreshes every part of the view from the current info at once. The owner is applied with
    /// immediatly set to true.
    /// </summary>
    public void UpdateAll(Player owner)
    {
      this.UpdateValue();
      this.UpdateUpgradeState();
      this.UpdateSosState();
      this.OnTypeChanged();
      this.OnLevelChanged();
      this.OnOwnerChanged(owner, true);
    }

    public void OnStartUpgrade()
    {
      this.visual.StartUpgrade();
      this.UpdateUpgradeState();
    }

    public void OnStopUpgrade()
    {
      this.OnStopUpgradeEffect(false);
      this.UpdateUpgradeState();
    }

    public void OnStopUpgradeEffect(bool immediatly = false)
    {
      this.visual.StopUpgrade(immediatly);
    }

    public void OnTypeChanged()
    {
      var point = this.info as PointInfo;
      if (point != null)
      {
        this.visual.SetType(point.baseModule.type, false);
        point.towerModule.OnTypeChanged();
        this.UpdateUpgradeState();
      }
      this.RefreshPositions();
    }

    public void OnLevelChanged()
    {
      var point = this.info as PointInfo;
      if (point != null)
      {
        this.visual.SetLevel(point.baseModule.level, false);
        point.towerModule.OnLevelChanged();
        this.UpdateUpgradeState();
      }
      this.RefreshPositions();
    }

    public void UpdateValue()
    {
      var point = this.info as PointInfo;
      this.hud.SetValue(Mathf.FloorToInt(point.GetValue()), point.GetMaxValue(), false);
      this.UpdateUpgradeState();
    }

    public void UpdateUpgradeState()
    {
      var point = this.info as PointInfo;
      // The upgrade hint shows only on points the local player owns that can reach their next
      // level.
      this.hud.SetUpgradeState(point.GetOwner() == Battle.current.players.me && point.baseModule.CanUpgradeToNextLevel());
    }

    public void OnOwnerChanged(Player newOwner, bool immediatly = false)
    {
      this.hud.SetOwner(newOwner);
      this.visual.SetOwner(newOwner, immediatly);
      // Tints the multi-select effect with the new owner's background color.
      this.multiSelect.SetStartColor(newOwner.GetBackgroundColor(), true);
      this.UpdateUpgradeState();
      this.RefreshPositions();
    }

    public void UpdateSosState()
    {
      const bool isAttacking = true;

      if (Battle.current.HasMode(Battle.Mode.Editor))
      {
        return;
      }
      var info = (PointInfo)this.info;
      var owner = info.GetOwner();
      // The first part needs the ShowSos battle flag, a local non-bot owner and the base being
      // targeted for attack. Being targeted by explored enemy units turns the marker on even
      // without these.
      bool isAttackingShowMask = Battle.current.ContainsFlag(BattleFlags.ShowSos) && owner.isLocal && owner.isBot == false &&
                                 info.baseModule.IsTargetedForAttack() == isAttacking;      //показываем маркер "под атакой" своим арми(Не нейтральным).

      isAttackingShowMask |= info.baseModule.IsTargetedByExploredEnemyUnits();
      this.hud.SetSosState(isAttackingShowMask);
    }

    public override void Unload()
    {
      if (this.hud != null)
      {
        // The HUD is moved back under this object's transform before the base unload.
        this.hud.transform.SetParent(this.transform);
      }

      if (this.visual != null)
      {
        this.visual.Unload();
      }
      
      base.Unload();
    }

    public void SetGraveProgress(float progress, float readyProgress)
    {
      if (this.visual == null)
      {
        return;
      }

      this.visual.SetGraveProgress(progress, readyProgress);
    }
  }
}
