/*
 * Handles a tower point's targeting, firing and range display. The range is an axis-aligned
 * ellipse around the cached tower position: rangeX comes from fireRange times the owner and
 * per-point coefficients, and rangeY is rangeX times the world aspect ratio. UpdateInfo recomputes
 * the range on init and on position, level or type changes. SetTarget accepts a unit or a custom
 * target only while Idle, predicts where a bullet meets it by solving a quadratic, stores that aim
 * point and switches to Attacking. AdvanceTick then fires once and recharges until a full fire
 * interval has accumulated. Mutable state lives in per-point Values in the battle state, while the
 * range fields and cached position live on the module.
 */
using System;
using System.Collections.Generic;
using BRINOLIO.Database.Map;
using BRINOLIO.Extensions;
using BRINOLIO.Gameplay.Modules.Routes;
using BRINOLIO.Gameplay.Modules.Units;
using BRINOLIO.Managers;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.Gameplay.PointModules
{
	public class TowerModule : PointInfo.Module
	{
		public TowerModule(PointInfo p) : base(p)
		{
		}

		public TowerModule.Values values
		{
			get
			{
				return Battle.current.currentState.points.Get(this.pointInfo.index).towerValues;
			}
		}

		public void Init(global::BRINOLIO.Database.Map.MapPointsModule.PointInfo info)
		{
			this.UpdateInfo();
			// The coefficient is reset after UpdateInfo, so the first ranges use the stored
			// coefficient; LateInit recomputes them.
			this.rangeCoefficient = 1f;
		}

		public override void LateInit()
		{
			base.LateInit();
			this.UpdateInfo();
		}

		public float rangeCoefficient
		{
			get
			{
				return this.values.rangeCoefficient;
			}
			set
			{
				this.values.rangeCoefficient = value;
			}
		}

		/// <summary>
		/// Computed on first read and cached; OnPositionChanged clears the flag so the next read
		/// recomputes it.
		/// </summary>
		public Vector2 towerPosition
		{
			get
			{
				if (this.hasTowerPosition)
				{
					return this._towerPosition;
				}
				this._towerPosition = this.GetPosition();
				this.hasTowerPosition = true;
				return this._towerPosition;
			}
		}

		/// <summary>
		/// A cheap box check rejects far points first, then the ellipse equation decides; scale
		/// multiplies both radii. For example, with radii 4 and 3, an offset of (2,2) gives 4/16 +
		/// 4/9 ≈ 0.69 ≤ 1, so the point is in range.
		/// </summary>
		public bool IsPointInRange(Vector2 position, Vector2 towerShift = default(Vector2), float scale = 1f)
		{
			Vector2 offset = position - (this.towerPosition + towerShift);
			if (Mathf.Abs(offset.x) > this.rangeX * scale || Mathf.Abs(offset.y) > this.rangeY * scale)
			{
				return false;
			}
			// Squared because it is compared against the squared radii.
			scale *= scale;
			return offset.x * offset.x / (this.sqrRangeX * scale) + offset.y * offset.y / (this.sqrRangeY * scale) <= 1f;
		}

		/// <summary>
		/// Solves a·x² + b·x + c = 0 and returns the roots with x1 ≤ x2. A near-zero a falls back
		/// to the linear root -c/b. It returns false when the discriminant is negative or when a
		/// and b are both near zero.
		/// </summary>
		private static bool ResolveQuadric(float a, float b, float c, out float x1, out float x2)
		{
			x1 = (x2 = 0f);
			if (Mathf.Abs(a) > 1E-05f)
			{
				float discriminant = b * b - 4f * a * c;
				if (discriminant < 0f)
				{
					return false;
				}
				discriminant = Mathf.Sqrt(discriminant);
				a *= 2f;
				float root1 = (-b + discriminant) / a;
				float root2 = (-b - discriminant) / a;
				if (root1 > root2)
				{
					float swap = root1;
					root1 = root2;
					root2 = swap;
				}
				x1 = root1;
				x2 = root2;
				return true;
			}
			else
			{
				if (Mathf.Abs(b) > 1E-05f)
				{
					x1 = (x2 = -c / b);
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Picks the smallest root that is not negative. For example, roots -1 and 2 give 2, and
		/// two negative roots give false.
		/// </summary>
		private static bool ResolveQuadricWithMinPositive(float a, float b, float c, out float x)
		{
			x = 0f;
			float x1;
			float x2;
			if (!TowerModule.ResolveQuadric(a, b, c, out x1, out x2))
			{
				return false;
			}
			if (x1 < 0f)
			{
				x = x2;
				return x2 > 0f;
			}
			x = x1;
			return true;
		}

		/// <summary>
		/// Bullet travel time t for an object moving from offset v with velocity u, where the
		/// bullet has speed s: |v + u·t| = s·t expands to (|u|² − s²)t² + 2(v·u)t + |v|² = 0. The
		/// locals d, c and b are passed as the a, b and c coefficients.
		/// </summary>
		public bool GetObjectIntersectionTime(Vector2 objectPosition, Vector2 objectVelocity, Vector2 shiftPosition, out float t)
		{
			BaseModule baseModule = this.pointInfo.baseModule;
			float fireMetersPerSecond = baseModule.buildingInfo.parameters.fireMetersPerSecond;
			Vector2 firePosition = this.GetFirePosition() + shiftPosition;
			Vector2 v = objectPosition - firePosition;
			float d = objectVelocity.sqrMagnitude - fireMetersPerSecond * fireMetersPerSecond;
			float c = 2f * Vector2.Dot(v, objectVelocity);
			float b = v.sqrMagnitude;
			return TowerModule.ResolveQuadricWithMinPositive(d, c, b, out t);
		}

		/// <summary>
		/// Uses the same intercept equation measured from towerPosition. The velocity is the last
		/// step's direction scaled to GetSpeed, so a unit that did not move gets zero velocity. A
		/// root is accepted only if it is positive, at most timeToPoint - 0.5, in range at the
		/// straight-line prediction, and the unit's path position at that time is not in a Void
		/// zone. On success, position holds that path position.
		/// </summary>
		public bool IsUnitWillInRange(BRINOLIO.Gameplay.Modules.Units.Unit unit, out Vector2 position)
		{
			position = unit.position;
			float fireMetersPerSecond = this.pointInfo.baseModule.buildingInfo.parameters.fireMetersPerSecond;
			float speed = unit.GetSpeed();
			Vector2 velocity;
			velocity = new Vector2(unit.position.x - unit.prevPosition.x, unit.position.y - unit.prevPosition.y);
			velocity = velocity.normalized * speed;
			float maxTime = unit.timeToPoint - 0.5f;
			Vector2 offset = unit.position - this.towerPosition;
			float d = speed * speed - fireMetersPerSecond * fireMetersPerSecond;
			float b = 2f * Vector2.Dot(offset, velocity);
			float sqrMagnitude = offset.sqrMagnitude;
			if (Mathf.Abs(d) > 1E-05f)
			{
				float discriminant = b * b - 4f * d * sqrMagnitude;
				if (discriminant < 0f)
				{
					return false;
				}
				discriminant = Mathf.Sqrt(discriminant);
				d *= 2f;
				float t1 = (-b + discriminant) / d;
				float t2 = (-b - discriminant) / d;
				ZoneType zoneType;
				// Either root can qualify, and t1 is tried first.
				if (t1 > 0f && t1 <= maxTime && this.IsPointInRange(unit.position + velocity * t1, default(Vector2), 1f) && unit.GetPositionInTime(t1, out position, out zoneType) && (zoneType & ZoneType.Void) != ZoneType.Void)
				{
					return true;
				}
				if (t2 > 0f && t2 <= maxTime && this.IsPointInRange(unit.position + velocity * t2, default(Vector2), 1f) && unit.GetPositionInTime(t2, out position, out zoneType) && (zoneType & ZoneType.Void) != ZoneType.Void)
				{
					return true;
				}
				return false;
			}
			else
			{
				// Equal speeds make the equation linear: b·t + |v|² = 0, so t = -|v|²/b.
				if (Mathf.Abs(b) < 1E-05f || Mathf.Abs(sqrMagnitude) < 1E-05f)
				{
					return false;
				}
				float t = -sqrMagnitude / b;
				ZoneType zoneType;
				return t > 0f && t <= maxTime && this.IsPointInRange(unit.position + velocity * t, default(Vector2), 1f) && unit.GetPositionInTime(t, out position, out zoneType) && (zoneType & ZoneType.Void) != ZoneType.Void;
			}
		}

		/// <summary>
		/// Used only while Idle and inside range shifted by towerShift. Targets that need
		/// prediction must have a positive intercept time and be able to receive the hit at that
		/// time, and are told the flight time. Others are aimed at their current range position.
		/// </summary>
		public bool SetTarget(IBulletCustomTarget customTarget)
		{
			TowerModule.Values values = this.values;
			if (values.state != TowerModule.State.Idle)
			{
				return false;
			}
			Vector2 rangePosition = customTarget.GetRangePosition();
			if (!this.IsPointInRange(rangePosition, customTarget.towerShift, 1f))
			{
				return false;
			}
			if (customTarget.isNeedInPrediction)
			{
				float time;
				if (!this.GetObjectIntersectionTime(rangePosition, customTarget.velocity, customTarget.towerShift, out time))
				{
					return false;
				}
				if (!customTarget.IsWillBeAbleInTime(time))
				{
					return false;
				}
				values.attackPosition = customTarget.GetPositionForTimeFromNow(time);
				customTarget.SetCustomTimeToBullet(time);
			}
			else
			{
				values.attackPosition = rangePosition;
			}
			values.customTarget = customTarget;
			values.state = TowerModule.State.Attacking;
			return true;
		}

		/// <summary>
		/// Already-targeted, invisible and allied units are rejected, as are calls while not Idle
		/// and units without an intercept. On success the unit is marked as targeted, which makes
		/// later calls from any tower reject it.
		/// </summary>
		public bool SetTarget(BRINOLIO.Gameplay.Modules.Units.Unit unit)
		{
			if (unit.targeted)
			{
				return false;
			}
			if (unit.invisible)
			{
				return false;
			}
			TowerModule.Values values = this.values;
			if (values.state != TowerModule.State.Idle)
			{
				return false;
			}
			if (this.GetBattle().players.InAlliance(this.GetOwner(), unit.owner))
			{
				return false;
			}
			if (!this.IsPointInRange(unit.position, default(Vector2), 1f))
			{
				return false;
			}
			Vector2 attackPosition;
			if (!this.IsUnitWillInRange(unit, out attackPosition))
			{
				return false;
			}
			values.attackPosition = attackPosition;
			unit.SetAsTarget();
			values.attackingUnit = unit;
			values.state = TowerModule.State.Attacking;
			return true;
		}

		public Vector2 GetFirePosition()
		{
			return this.GetPosition() + this.pointInfo.GetShootProjectileOffset();
		}

		public bool isBlind
		{
			get
			{
				return this.values.blindCounter > 0 || this.pointInfo.ContainsModificator<BRINOLIO.Database.EnergySkills.Modificators.PointsStopTower.Modificator>() == true;
			}
		}

		/// <summary>
		/// Idle ticks do nothing. In the Attacking tick the tower fires and moves to Recharging,
		/// and that same tick starts the cooldown.
		/// </summary>
		public override void AdvanceTick(float deltaTime)
		{
			TowerModule.Values values = this.values;
			if (values.state == TowerModule.State.Idle)
			{
				return;
			}
			if (values.state == TowerModule.State.Attacking)
			{
				AudioManager.Play(this.pointInfo.baseModule.buildingInfo.parameters.towerFireSFX);
				this.Fire(this.GetOwner());
				values.state = TowerModule.State.Recharging;
			}
			// Subtracting 1 instead of zeroing keeps the overshoot for the next interval.
			if (values.fireCooldownTimer >= 1f)
			{
				values.fireCooldownTimer -= 1f;
				values.state = TowerModule.State.Idle;
			}
			// Adds deltaTime × firePerSecond × the owner's fire-rate coefficient per tick. For
			// example, 2 shots per second and dt 0.1 add 0.2, so the timer reaches 1 after five
			// ticks. Idle is set on the following tick because this check comes before the
			// increment.
			values.fireCooldownTimer += deltaTime / (1f / this.pointInfo.baseModule.buildingInfo.parameters.firePerSecond) * this.GetOwner().towersFireRateCoefficient;
		}

		/// <summary>
		/// Returns without firing when neither a unit nor a custom target is set. Otherwise it
		/// plays the visual and hands the bullet to the battle's tower system with speed, aim point
		/// and gravity.
		/// </summary>
		public void Fire(Player owner)
		{
			TowerModule.Values values = this.values;
			BRINOLIO.Gameplay.Modules.Units.Unit attackingUnit = values.attackingUnit;
			if (attackingUnit == null && values.customTarget == null)
			{
				return;
			}
			if (attackingUnit != null)
			{
				attackingUnit.SetAsTarget();
			}
			Vector2 attackPosition = values.attackPosition;
			this.pointInfo.viewController.visual.OnTowerAttack(this.GetFirePosition(), attackPosition);
			this.GetBattle().towers.Fire(this.pointInfo, owner, attackingUnit, values.customTarget, this.GetFirePosition(), this.pointInfo.baseModule.buildingInfo.parameters.fireMetersPerSecond, attackPosition, this.pointInfo.baseModule.buildingInfo.parameters.bulletGravity);
		}

		public override void OnOwnerChanged(Player oldOwner, Player newOwner)
		{
			base.OnOwnerChanged(oldOwner, newOwner);
			this.values.killCount = 0;
		}

		/// <summary>
		/// Clears the targeted flag. A PointsReaver modificator handles the kill itself and
		/// suppresses the soul. Kill count and stats change only for non-neutral tower owners,
		/// while morale and battle points move regardless of owner.
		/// </summary>
		public void OnUnitKill(Player towerOwner, BRINOLIO.Gameplay.Modules.Units.Unit unit)
		{
			unit.targeted = false;
            BRINOLIO.Database.EnergySkills.Modificators.PointsReaver.Modificator firstOrDefaultModificator = this.pointInfo.GetFirstOrDefaultModificator<BRINOLIO.Database.EnergySkills.Modificators.PointsReaver.Modificator>(null);
			bool noSoul = false;
			if (firstOrDefaultModificator != null)
			{
				firstOrDefaultModificator.OnUnitKilled(this.pointInfo, unit);
				noSoul = true;
			}
			unit.Kill(PlayerStatistic.Key.UnitsDeadByTower, noSoul, false, false, BRINOLIO.Gameplay.Scene.UnitSoulDrawer.EffectType.None);
			if (towerOwner != this.GetBattle().players.neutral)
			{
				this.values.killCount++;
				towerOwner.stats.Add(PlayerStatistic.Key.UnitsKilledByPlayerTower, 1f);
			}
			towerOwner.AddMoralePoints(this.GetBattle().parameters.morale.unitsToPointsCoefficient);
			unit.owner.SubtractMoralePoints(this.GetBattle().parameters.morale.unitsToPointsCoefficient, false);
			towerOwner.AddBattlePoints(this.GetBattle().parameters.morale.unitsToPointsCoefficient);
		}

		/// <summary>
		/// Counts shots fired while a group crosses the tower's coverage on the route. Groups
		/// beyond 8 units add a row per 8, each row adding rowDistance. For example, coverage 6, 17
		/// units, rowDistance 0.5, speed 2 and 1 shot per second give 7 / 2 = 3.5 s, which rounds
		/// up to 4 shots.
		/// </summary>
		public int GetUnitsDamageForSpline(int count, BRINOLIO.Gameplay.Modules.Routes.Module.Route route, float rowDistance, float unitsSpeed)
		{
			float towerCoverageDistance = route.spline.GetTowerCoverageDistance(this.pointInfo.index, this.rangeX);
			if (towerCoverageDistance <= 0f)
			{
				return 0;
			}
			float fireInterval = 1f / this.pointInfo.baseModule.buildingInfo.parameters.firePerSecond;
			int extraRows = Mathf.Max(0, (count - 1) / 8);
			float extraLength = (float)extraRows * rowDistance;
			towerCoverageDistance += extraLength;
			float crossingTime = towerCoverageDistance / unitsSpeed;
			return Mathf.CeilToInt(crossingTime / fireInterval);
		}

		/// <summary>
		/// Returns 1000000 when unitsSpeed does not exceed waveLength × fireInterval / 8. Otherwise
		/// it returns coverage divided by the difference, rounded down. For example, coverage 6,
		/// waveLength 8, interval 1 and speed 3 give 6 / 2 = 3.
		/// </summary>
		public int GetDamageBySpline(BRINOLIO.Gameplay.Modules.Routes.Module.Route route, float waveLength, float unitsSpeed)
		{
			float towerCoverageDistance = route.spline.GetTowerCoverageDistance(this.pointInfo.index, this.rangeX);
			if (towerCoverageDistance <= 0f)
			{
				return 0;
			}
			float fireInterval = 1f / this.pointInfo.baseModule.buildingInfo.parameters.firePerSecond;
			float num2 = waveLength * fireInterval / 8f;
			float num3 = unitsSpeed - num2;
			if (num3 <= 0f)
			{
				return 1000000;
			}
			return Mathf.FloorToInt(towerCoverageDistance / num3);
		}

		public override void OnPositionChanged()
		{
			this.hasTowerPosition = false;
			this.UpdateInfo();
		}

		public void OnLevelChanged()
		{
			this.UpdateInfo();
		}

		public void OnTypeChanged()
		{
			// A point that stops being a tower drops any pending attack.
			if (this.pointInfo.baseModule.type != PointInfo.Type.Tower)
			{
				this.values.state = TowerModule.State.Idle;
			}
			this.UpdateInfo();
		}

		public override void UpdateInfo()
		{
			// For example, fireRange 4, an owner coefficient of 1.25, rangeCoefficient 1 and
			// aspect ratio 0.75 give rangeX 5 and rangeY 3.75.
			this.rangeX = this.pointInfo.baseModule.buildingInfo.parameters.fireRange * this.GetOwner().towersRadiusCoefficient * this.rangeCoefficient;
			this.rangeY = this.GetBattle().parameters.world.aspectRatio * this.rangeX;
			this.sqrRangeX = this.rangeX * this.rangeX;
			this.sqrRangeY = this.rangeY * this.rangeY;
			this.UpdateDraw();
		}

		/// <summary>
		/// Registers the range ellipse for drawing when the point is a tower, and otherwise removes
		/// it.
		/// </summary>
		private void UpdateDraw()
		{
			if (this.pointInfo == null)
			{
				return;
			}
			if (this.pointInfo.baseModule.type == PointInfo.Type.Tower)
			{
				this.GetBattle().towers.AddToDraw(this.pointInfo, this.GetPosition(), this.rangeX, this.rangeY, this.pointInfo.baseModule.level);
				return;
			}
			this.GetBattle().towers.Clean(this.pointInfo, -1);
		}

		public override void OnRestart()
		{
			base.OnRestart();
			// Clears any existing drawing before re-registering it.
			this.GetBattle().towers.Clean(this.pointInfo, -1);
			this.UpdateDraw();
		}

		public void CalculateSplines(List<BRINOLIO.Gameplay.Modules.Routes.Module.Route> routes)
		{
		}

		/// <summary>
		/// Range fields derived by UpdateInfo; they are not stored in the battle state.
		/// </summary>
		[NonSerialized]
		public float rangeX;

		[NonSerialized]
		public float rangeY;

		[NonSerialized]
		public float sqrRangeX;

		[NonSerialized]
		public float sqrRangeY;

		private Vector2 _towerPosition;

		private bool hasTowerPosition;

		public enum State : byte
		{
			Idle,
			Attacking,
			Recharging
		}

		public class Values : ValuesBase
		{
			/// <summary>
			/// Stored as a unique id, with -1 for none, and resolved through the battle's units on
			/// each read.
			/// </summary>
			public BRINOLIO.Gameplay.Modules.Units.Unit attackingUnit
			{
				get
				{
					return Battle.current.units.GetUnitById(this.attackingUnitId);
				}
				set
				{
					if (value == null)
					{
						this.attackingUnitId = -1;
						return;
					}
					this.attackingUnitId = value.uniqueId;
				}
			}

			public void CopyFrom(TowerModule.Values values)
			{
				this.state = values.state;
				this.fireCooldownTimer = values.fireCooldownTimer;
				this.attackingUnitId = values.attackingUnitId;
				this.killCount = values.killCount;
				this.attackPosition = values.attackPosition;
				this.rangeCoefficient = values.rangeCoefficient;
				this.customTarget = values.customTarget;
				this.blindCounter = values.blindCounter;
			}

			public TowerModule.State state;

			public float fireCooldownTimer;

			public int attackingUnitId = -1;

			public int killCount;

			public int blindCounter;

			public Vector2 attackPosition;

			public IBulletCustomTarget customTarget;

			public float rangeCoefficient = 1f;
		}
	}
}
