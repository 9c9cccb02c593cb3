#if UNITY_EDITOR
using UnityEditor;
#endif
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Serialization;
using ME;
using BRINOLIO.Database;
using BRINOLIO.Gameplay.Scene;
using BRINOLIO.Database.EnergySkills;
using BRINOLIO.Database.EnergySkills.Filters;
using BRINOLIO.Database.EnergySkills.Modificators;
using SkillItem = BRINOLIO.Database.EnergySkills.SkillItem;
using BRINOLIO.Database.Skills;
using BRINOLIO.Gameplay.Modules.AI;
using BRINOLIO.Gameplay.Modules.Gameplay.PointModules;
using BRINOLIO.Gameplay.Modules.Units;
using ModificatorBase = BRINOLIO.Database.EnergySkills.Modificators.ModificatorBase;
using VoronoiNS;
using BRINOLIO.Extensions;

namespace BRINOLIO.Gameplay.Modules.Gameplay
{
	public class PointInfo : SceneObjectInfo,
		BRINOLIO.Gameplay.Scene.ISceneObject,
		Database.Skills.IModifiable
	{
		private bool _logVisible;
		public bool isOutmap;
		public readonly int index;
		public BaseModule baseModule;
		public HouseModule houseModule;
		public TowerModule towerModule;
		public SmithyModule smithyModule;
		public CaveModule caveModule;
		public GraveyardModule graveyardModule;
		[SerializationSceneLink] public Scene.Point viewController;
		Player currentVisualOwner;
		public bool needToUpdateVoronoiCell = false;
		VoronoiCell _voronoiCell ;
		
		public int bottomIndex = -1;
		public Color bottomColor = Color.white;
		readonly SkillData autostartSkill;
		public readonly int botPriority;
		public bool fastRestart;
		public bool multiselectMode;

		List<ModificatorBase> _modificators;
		
		public PointInfo(int index, Point viewController,
			Database.Map.MapPointsModule.PointInfo info, Transform hudRoot)
		{
			this.index = index;
			WeakReferenceInfo.Register(this);
			isDominationPoint = info.isDominationPoint;
			isKingOfTheHillPoint = info.isKingOfTheHillPoint;
			this.viewController = viewController;

			this.viewController.Init(this);

			baseModule = new BaseModule(this);
			houseModule = new HouseModule(this);
			towerModule = new TowerModule(this);
			smithyModule = new SmithyModule(this);
			caveModule = new CaveModule(this);
			graveyardModule = new GraveyardModule(this);

			values.skills.Clear(this);
			SetOwnerInfo(info.startOwner);

			baseModule.Init(info);
			houseModule.Init(info);
			towerModule.Init(info);
			smithyModule.Init(info);
			caveModule.Init(info);
			graveyardModule.Init(info);


			this.autostartSkill = info.autostartSkill;
			this.botPriority = info.botPriority;
			ignoreSkillDeactivation = false;
		}

		public void Init(Database.Map.MapPointsModule.PointInfo info, Transform hudRoot)
		{
			this.bottomIndex = info.bottomIndex;
			this.bottomColor = info.bottomColor;
			this.isDominationPoint = info.isDominationPoint;
			this.isKingOfTheHillPoint = info.isKingOfTheHillPoint;
			ignoreSkillDeactivation = false;
			viewController.Init(info, hudRoot, GetBattle());
		}

		public void LateInit()
		{
			viewController.LateInit(GetBattle().shadows);

			baseModule.LateInit();

			houseModule.LateInit();
			towerModule.LateInit();
			smithyModule.LateInit();
			caveModule.LateInit();
			graveyardModule.LateInit();

			ShowHideValue(false);
			InitAutostartSkill();
		}

		public void OnBattleStarted()
		{
			ShowHideValue(false);
		}

		public void Update(float deltaTime)
		{
			baseModule.Update(deltaTime);

			houseModule.Update(deltaTime);
			towerModule.Update(deltaTime);
			smithyModule.Update(deltaTime);
			caveModule.Update(deltaTime);
			graveyardModule.Update(deltaTime);

			UpdateVisualOwner();
			viewController.visual.UpdateTick(deltaTime);
			UpdateValueShow();
		}

		void UpdateValueShow()
		{
			var show = (showValueFlag & ValueState.Shown) != 0;
			if (viewController.isValueShown == show)
				return;
			var immediatly = (showValueFlag & ValueState.Immediatly) != 0;
			if (show)
				viewController.ShowValue(immediatly);
			else
				viewController.HideValue(immediatly);
		}

		void UpdateVisualOwner()
		{
			if (currentVisualOwner == GetOwner())
				return;
			UpdateVoronoiCellColor();
			currentVisualOwner = GetOwner();
		}

		public void AdvanceTick(float deltaTime)
		{
			values.skills.AdvanceTick(this, deltaTime);

			baseModule.AdvanceTick(deltaTime);
			houseModule.AdvanceTick(deltaTime);
			towerModule.AdvanceTick(deltaTime);
			smithyModule.AdvanceTick(deltaTime);
			caveModule.AdvanceTick(deltaTime);
			graveyardModule.AdvanceTick(deltaTime);

			viewController.visual.AdvanceTick(deltaTime);
		}

		public override float GetRadius()
		{
			return baseModule.buildingInfo.parameters.radius;
		}

		public override Vector2 GetShootProjectileOffset()
		{
			return baseModule.buildingInfo.parameters.shootProjectileOffset;
		}


		public void Upgrade(BuildingInfo buildingInfo, Player newOwner, float time, int unitsCost, bool useRPC = true)
		{
			if(useRPC)
				RPC<byte, int, int, float, int>(Upgrade_RPC, (byte)buildingInfo.parameters.type, buildingInfo.parameters.level, newOwner.index, time, unitsCost);
			else
				baseModule.Upgrade_INTERNAL(buildingInfo, newOwner, unitsCost, time, false, false);
		}
		
		[BRINOLIO.Managers.Multiplayer.RPC]
		void Upgrade_RPC(byte byteType, int level, int newOwnerIndex, float time, int unitsCost)
		{
			var type = (PointInfo.Type) byteType;
			var newOwner = GetBattle().players.GetByIndex(newOwnerIndex);
			if(newOwner != GetOwner())
			{
				if(GetBattle().parameters.common.mode == Database.Map.Mode.COOP)
				{
					if(newOwner.team != GetOwner().team)
						return;
				}
				else
				{
					return;
				}
			}
			var buildingInfo = newOwner.GetBuildingInfo(type, level);
			if(buildingInfo == null)
				return;
			baseModule.Upgrade_INTERNAL(buildingInfo, newOwner, unitsCost, time);
		}

		public bool GoForSabotage(PointInfo other, int intValue, BRINOLIO.Database.EnergySkills.Modificators.PointsSabotage.Modificator modificator)
		{
			return baseModule.GoForSabotage(other, intValue, modificator);
		}

		public bool GoUnchecked(PointInfo other, int intValue)
		{
			return baseModule.Go(other, intValue, false, null);
		}

		public bool GoByCustomOwner(PointInfo other, int intValue, Player owner)
		{
			return baseModule.Go(other, intValue, true, owner);
		}

		public bool Go(PointInfo other, int intValue)
		{
			return baseModule.Go(other, intValue);
		}

		public bool Go(PointInfo other, float percent)
		{
			return Go(other, baseModule.GetPercent(percent));
		}

		public float GetValue()
		{
			return baseModule.value;
		}
		
		public int GetMaxValue()
		{
			return baseModule.maxValue;
		}

		public int Allocate(int value, bool decreaseUnits = true)
		{
			return baseModule.Allocate(value, decreaseUnits);
		}

		#region ValueState
		public enum ValueState : byte
		{
			None = 0,
			Shown = 1,
			Immediatly = 2
		}

		public void ShowValue(bool immediatly = false)
		{
			showValueFlag = ValueState.Shown;
			if (immediatly)
				showValueFlag |= ValueState.Immediatly;
		}

		public void HideValue(bool immediatly = false)
		{
			showValueFlag = ValueState.None;
			if (immediatly)
				showValueFlag |= ValueState.Immediatly;
		}

		bool CheckMySkillModificator(ModificatorBase modificator) {
			var owner = modificator.owner;
			return owner == null || GetBattle().players.InAlliance(owner, GetBattle().players.me) == true;
		}

		public void ShowHideValue(bool caught = false)
		{
			var show = baseModule.type == Type.Cave;

			if(Battle.current.HasMode(Battle.Mode.Replay) || Battle.current.ContainsFlag(BattleFlags.ShowAllClouds))
				show = true;

			show = show || HasAnyModificator<PointsSpy.Modificator>(CheckMySkillModificator);
			show = show || HasAnyModificator<BRINOLIO.Database.EnergySkills.Modificators.PointsHypnosis.Modificator>(CheckMySkillModificator);
			show = show || HasAnyModificator<BRINOLIO.Database.EnergySkills.Modificators.PointsPlague.Modificator>(CheckMySkillModificator);
			
			show = show || logVisible;
			show = show || GetOwner() == GetBattle().players.neutral;
			show = show || GetBattle().players.InAlliance(GetOwner(), GetBattle().players.me) == true;
			show = show || GetBattle().status == Battle.Status.WaitingForGameStart ||
			              GetBattle().status == Battle.Status.Stopped;
			show = show && baseModule.type != Type.Graveyard;

			if (!isOutmap && show)
				ShowValue();
			else
				HideValue(caught);

			CheckMultiSelect();
		}

		#endregion

		#region Skills
		public void AddSkill(SkillInfo skillInfo, PointModificatorBase modificator)
		{
			values.skills.AddSkill(this, skillInfo, modificator);
		}

		public void RemoveSkill(SkillInfo skillInfo)
		{
			values.skills.RemoveSkill(this, skillInfo);
		}

		public bool ContainsSkill(SkillInfo skillInfo)
		{
			return values.skills.ContainsSkill(skillInfo);
		}

		public bool ContainsType<TSkill>()
			where TSkill : Database.Skills.ModificatorBase
		{
			return values.skills.ContainsType<TSkill>();
		}

		#endregion

		public void Inside(Player attacker, float unitAttackCoefficient, float count, bool firstRow, bool lastRow,
			SkillItem plagueSkillItem, PointsSabotage.Modificator sabotage, bool ignorePlayerDamage = false)
		{
			baseModule.Inside(attacker, unitAttackCoefficient, -1, count, firstRow, lastRow, plagueSkillItem, sabotage, ignorePlayerDamage);
		}

		public void Inside(Unit unit, float count, bool firstRow, bool lastRow)
		{
			baseModule.Inside(unit, count, firstRow, lastRow);
		}
		
		public void KillUnits(Player attacker, int count, PlayerStatistic.Key reason = PlayerStatistic.Key.UnitsDeadBySkills, bool silentKill = false)
		{
			baseModule.KillUnits(attacker, GetOwner(), count, silentKill, reason);
		}

		public Vector2 GetPosition()
		{
			return baseModule.GetPosition();
		}

		public override void OnPositionChanged()
		{
			baseModule.OnPositionChanged();
			houseModule.OnPositionChanged();
			towerModule.OnPositionChanged();
			smithyModule.OnPositionChanged();
		}

		public void UpdateVisual()
		{
			viewController.UpdateAll(GetOwner());
		}

		public override Player GetOwner()
		{
			return baseModule.values.owner;
		}

		public Player GetOldOwner()
		{
			return baseModule.values.oldOwner;
		}

		public void SetOldOwner(Player oldOwner)
		{
			baseModule.values.oldOwner = oldOwner;
		}

		public override void SetOwner(Player player)
		{
			if (baseModule.GetOwner() == player)
				return;
			var oldOwner = baseModule.GetOwner();
			baseModule.values.oldOwner = oldOwner;
			baseModule.owner = player;
			OnOwnerChanged(oldOwner, player);
			if(oldOwner == null)
				baseModule.values.oldOwner = player;
			UpdateVoronoiCellColor();
		}

		public void OnTypeChanged(Type oldType, Type newType)
		{
			if(oldType == newType)
				return;

			var modificators = this.modificators.ToList();
			for (int i = 0, modificatorsCount = modificators.Count; i < modificatorsCount; i++)
			{
				var modificator = modificators[i] as PointsModificatorBase;
				if (modificator == null)
					continue;
				modificator.OnTypeChanged(this, oldType, newType);
			}
		}

		public void RefreshModificatorAnimations() {
			for (var i = 0; i < modificators.Count; i++) {
				var modificator = modificators[i] as PointsModificatorBase;
				if (modificator == null)
					continue;
				modificator.SetCustomAnimationsForPoint(this, true, true);
			}
		}

		public override void OnOwnerChanged(Player oldOwner, Player newOwner)
		{
			base.OnOwnerChanged(oldOwner, newOwner);
			values.skills.Clear(this);
			viewController.visual.StopAllSkillHalo();

			baseModule.OnOwnerChanged(oldOwner, newOwner);
			houseModule.OnOwnerChanged(oldOwner, newOwner);
			smithyModule.OnOwnerChanged(oldOwner, newOwner);
			towerModule.OnOwnerChanged(oldOwner, newOwner);
			caveModule.OnOwnerChanged(oldOwner, newOwner);
			graveyardModule.OnOwnerChanged(oldOwner, newOwner);

			if (oldOwner != null) {
				oldOwner.OnOwnerPointsChanged();
			}
			newOwner.OnOwnerPointsChanged();
			
			viewController.OnOwnerChanged(newOwner, false);
			ShowHideValue(true);

			if (GetBattle().input != null && !GetBattle().HasMode(Battle.Mode.Editor))
				GetBattle().input.OnOwnerChanged(this, oldOwner, newOwner);
			GetBattle().gameplay.OnOwnerChanged(this, oldOwner, newOwner);
		}
		
		public enum Type : byte
		{
			None = 0,
			House = 1,
			Tower = 2,
			Smithy = 4,
			Special1 = 8,
			Domination = 16,
			KingOfTheHill = 32,
			Cave = 64,
			Graveyard = 128
		}

		public bool isDominationPoint { get; private set; }
		public bool isKingOfTheHillPoint { get; private set; }
		public CaveGroup cave { get; private set; }

		public List<ModificatorBase> modificators
		{
			get
			{
				if (_modificators != null)
					return _modificators;
				_modificators = new List<ModificatorBase>();
				for (var i = 0; i < values.modificatorIds.Count; i++)
				{
					var modificator = Battle.current.skills.GetModificator(values.modificatorIds[i]);
					if (modificator == null)
						continue;
					_modificators.Add(modificator);
				}
				return _modificators;
			}
		}

		public Vector2 GetEffectOffset(AISkillAssistant.SkillType skillType)
		{
			return baseModule.buildingInfo.GetVisualEffectOffset(skillType);
		}

		public void AddModificator(ModificatorBase modificator)
		{
			if (modificators.Contains(modificator))
				return;

			Battle.current.skills.AddAffectedBuilding(this.index);

			modificators.Add(modificator);
			values.modificatorIds.Add(modificator.uniqueId);

			if (modificator.hasHalo)
			{
				viewController.visual.ActivateSkillItem(modificator.uniqueId, modificator.haloColor, baseModule.level);
			}
		}

		public void RefreshHalo()
		{
			for (var i = 0; i < modificators.Count; i++)
			{
				var modificator = modificators[i];
				if (!modificator.hasHalo)
					continue;
				viewController.visual.ActivateSkillItem(modificator.uniqueId, modificator.haloColor, baseModule.level);
			}
		}

		public void RemoveModificator(ModificatorBase modificator)
		{
			if (!modificators.Contains(modificator))
				return;

			modificators.Remove(modificator);
			values.modificatorIds.Remove(modificator.uniqueId);
			viewController.visual.DeactivateSkillElement(modificator.uniqueId);
		}

		public bool HasAnyModificator<T>(Func<T, bool> predicate = null)
			where T : ModificatorBase
		{
			var modificator = this.GetFirstOrDefaultModificator(predicate);
			return modificator != null;
		}

		public T GetFirstOrDefaultModificator<T>(Func<T, bool> predicate = null)
			where T : ModificatorBase
		{
			for (var i = 0; i < modificators.Count; i++)
			{
				var modificator = modificators[i] as T;
				if (modificator == null)
					continue;
				if (predicate != null && predicate(modificator) == false)
					continue;
				return modificator;
			}
			return null;
		}

		public void GetModificators<T>(List<T> target, Func<T, bool> predicate = null)
			where T : ModificatorBase
		{
			target.Clear();
			for (var i = 0; i < modificators.Count; i++)
			{
				var modificator = modificators[i] as T;
				if (modificator == null)
					continue;
				if (predicate != null && predicate(modificator) == false)
					continue;
				target.Add(modificator);
			}
		}

		public void OnAfterRestore()
		{
			_modificators = null;
			var modificatorsCount = modificators;
			if (modificatorsCount == null || modificatorsCount.Count == 0)
			{
				viewController.visual.StopAllSkillHalo();
				return;
			}

			for (var i = 0; i < modificatorsCount.Count; i++)
			{
				var modificator = modificatorsCount[i];
				if (!modificator.hasHalo)
					continue;
				viewController.visual.ActivateSkillItem(modificator.uniqueId, modificator.haloColor, baseModule.level);
			}

			RestoreGlow();
		}

		void RestoreGlow()
		{
			ApplyPointGlowFilter();
		}
		
		public bool ContainsModificator<T>()
			where T : ModificatorBase
		{
			var modificatorsCount = modificators;
			for (var i = 0; i < modificatorsCount.Count; i++)
			{
				if (modificatorsCount[i] is T)
					return true;
			}
			return false;
		}

		void InitAutostartSkill()
		{
			if (autostartSkill == null)
				return;
			var skill = Battle.current.skills.AddCustomSkill(GetOwner(), autostartSkill, -1);
			if (skill == null)
				return;
			skill.ActivateAt(this, false);
		}

		public bool HasSkill(SkillElement skillElement)
		{
			if (skillElement == null)
				return false;
			var skill = skillElement.skillItem.skillData;
			for (var i = 0; i < modificators.Count; i++)
			{
				var modificator = modificators[i];
				if (modificator.skillElement.skillItem.skillData == skill)
					return true;
			}
			return false;
		}

		public void OnRestart()
		{
			fastRestart = true;
			baseModule.OnRestart();
			houseModule.OnRestart();
			towerModule.OnRestart();
			smithyModule.OnRestart();
			caveModule.OnRestart();
			graveyardModule.OnRestart();
		}

		public void SetMultiselectMode(bool value)
		{
			multiselectMode = value;
			CheckMultiSelect();
		}

		void CheckMultiSelect()
		{
			viewController.multiSelectValue = multiselectMode && GetBattle().players.IsMy(this);
		}

		public void InitOutmap()
		{
			viewController.multiSelect.Stop();
			HideValue();
		}

		public void Unload()
		{
			if (values != null) {
				values.modificatorIds.Clear();
			}

			viewController.Unload();

			baseModule.Unload();

			houseModule.Unload();
			towerModule.Unload();
			smithyModule.Unload();
			caveModule.Unload();
			graveyardModule.Unload();
			_modificators?.Clear();
			
			viewController = null;
		}

		public void SetCave(CaveGroup caveGroup)
		{
			var value = baseModule.value;
			cave = caveGroup;
			if (cave == null)
				return;
			cave.value = value;
		}

		public void OnGroupClosed(UnitGroup group)
		{
			var modificators = this.modificators;
			for (var i = 0; i < modificators.Count; i++)
			{
				var modificator = modificators[i] as PointsModificatorBase;
				if (modificator == null)
					continue;
				modificator.OnGroupClosed(group);
			}
		}

		void UpdateVoronoiCellColor()
		{
			var owner = GetOwner();
			if (owner == null || voronoiCell == null)
				return;
			needToUpdateVoronoiCell = true;
			voronoiCell.color = owner.index;
		}

		public VoronoiCell voronoiCell 
		{
			get { return _voronoiCell; }
			set
			{
				_voronoiCell = value;
				UpdateVoronoiCellColor();
			}
		}

		public class Module
		{
			[NonSerialized]
			protected PointInfo pointInfo;

			public Module(PointInfo pointInfo)
			{
				this.pointInfo = pointInfo;
			}

			public Battle GetBattle()
			{
				return pointInfo.GetBattle();
			}

			public Player GetOwner()
			{
				return pointInfo.GetOwner();
			}

			public Player GetOldOwner()
			{
				return pointInfo.GetOldOwner();
			}

			public void SetOwner(Player newOwner)
			{
				pointInfo.SetOwner(newOwner);
			}

			public float GetRadius()
			{
				return pointInfo.GetRadius();
			}

			public float GetSoulsRadius()
			{
				return pointInfo.baseModule.buildingInfo.parameters.soulsRadius;
			}
			
			public Vector2 GetSoulsRadiusScale()
			{
				return pointInfo.baseModule.buildingInfo.parameters.soulsRadiusScale;
			}

			public Vector2 GetSoulsOffset()
			{
				return pointInfo.baseModule.buildingInfo.parameters.soulsOffset;
			}

			public Vector2 GetPosition()
			{
				return pointInfo.viewController.GetPosition();
			}

			public virtual void OnOwnerChanged(Player oldOwner, Player newOwner)
			{
			}

			public virtual void LateInit()
			{
			}

			public virtual void AdvanceTick(float deltaTime)
			{
			}

			public virtual void Update(float deltaTime)
			{
			}

			public virtual void OnPositionChanged()
			{
			}

			public virtual void UpdateInfo()
			{
			}

			public virtual void OnRestart()
			{
			}

			public virtual void Unload()
			{
				
			}
		}

		public class Values : ValuesBase
		{
			public bool ignoreSkillDeactivation;
			public ValueState showValueFlag;
			public List<int> modificatorIds = new List<int>();
			public SkillModificators<PointModificatorBase> skills = new SkillModificators<PointModificatorBase>();
			public AllowType allowFlags = AllowType.All;
			
			public void CopyFrom(Values values)
			{
				ignoreSkillDeactivation = values.ignoreSkillDeactivation;
				showValueFlag = values.showValueFlag;
				modificatorIds = new List<int>(values.modificatorIds);
				allowFlags = values.allowFlags;
				skills.CopyFrom(values.skills);
			}
		}

		public Values values
		{
			get { return Battle.current.currentState.points.Get(index).values; }
		}

		public bool logVisible
		{
			get { return _logVisible; }
			set
			{
				_logVisible = value;
				ShowHideValue();
			}
		}

		public bool ignoreSkillDeactivation
		{
			get { return values.ignoreSkillDeactivation; }
			set { values.ignoreSkillDeactivation = value; }
		}

		public ValueState showValueFlag
		{
			get { return values.showValueFlag; }
			set { values.showValueFlag = value; }
		}

		public AllowType allowFlags {
			get { return values.allowFlags; }
			set { values.allowFlags = value; }
		}

		public Vector2 position
		{
			get { return GetPosition(); }
		}

		public Vector2 prevPosition
		{
			get { return GetPosition(); }
		}
		
		
		public enum AllowType {
			None = 0,
			MoveUnitsIn = 1,
			MoveUnitsOut = 2,
			ShowUpgradeMenu = 4,
			Convert = 8,
			Upgrade = 16,
			UseSkills = 32,
			All = ~0
		}

		public bool HasAllowFlag(AllowType moveUnitsOut) {
			return (allowFlags & moveUnitsOut) != 0;
		}

		public void DisableAllowFlags(AllowType allowType) => allowFlags &= ~allowType;
		public void EnableAllowFlags(AllowType allowType) => allowFlags |= allowType;

		public void ShowSurrender() {
			viewController.visual.SetSurrender(true);
		}
		
		public void HideSurrender() {
			viewController.visual.SetSurrender(false);
		}

		public bool TryStopPointGlowFilter()
		{
			var me = Battle.current.players.me;
			var filter = me.glowFilter;
			if (filter == null || !filter.TestPoint(this, me, null, true))
			{
				viewController.visual.StopGlowEffect();
				return true;
			}
			return false;
		}

		public void ApplyPointGlowFilter()
		{
			if (TryStopPointGlowFilter())
				return;
			viewController.visual.StartGlowEffect();
		}
	}
}
