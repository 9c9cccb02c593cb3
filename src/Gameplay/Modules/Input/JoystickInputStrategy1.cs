/*
 * Drives a gamepad cursor over map points in two modes: placement mode, where the selector snaps
 * between the player's available points, and unit-move mode, where an arrow is drawn from an
 * origin point to a target point. Joystick events enter through HandleJoystickInput, which
 * switches mode, runs actions or records the left-stick direction. Update then moves a free cursor
 * (manualPoint) along that direction each frame. Releasing the stick either flicks to the point in
 * the stick's direction or snaps to the point nearest the cursor. originPoint,
 * originPointCandidate and targetPoint are shared by all these paths, and avaliablePoints must be
 * rebuilt through RefreshPoints whenever ownership or the active skill changes.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BRINOLIO.Database;
using BRINOLIO.Database.EnergySkills;
using BRINOLIO.Database.EnergySkills.Filters;
using BRINOLIO.Database.EnergySkills.Modificators;
using BRINOLIO.Database.Input;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Scene;
using UnityEngine;
using UnityEngine.EventSystems;
using Action = BRINOLIO.Database.Input.Action;

// ReSharper disable once CheckNamespace
namespace BRINOLIO.Gameplay.Modules.Input
{
	/// <summary>
	/// Выбор точки в зависимости от направления и расстояния до всех доступных точек (DPad).
	/// Управление курсором с помощью левого стика.
	/// 
	/// </summary>
	public class JoystickInputStrategy1 : JoystickInputStrategyBase
	{
		/// <summary>
		/// Points the selector may land on in placement mode, rebuilt by RefreshPoints; search
		/// helpers read it without refreshing it.
		/// </summary>
		private readonly List<PointInfo> avaliablePoints = new List<PointInfo>(); 
		/// <summary>
		/// Cursor speed per second at full stick deflection; for example stick (1,0) with deltaTime
		/// 0.016 moves the cursor 40 units.
		/// </summary>
		public const float MANUAL_POINT_VELOCITY = 2500;
		/// <summary>
		/// Also used as the exponent in FindPointInDirection's angle score and as the distance
		/// penalty on the origin in nearest-to-cursor searches.
		/// </summary>
		public const float AVOID_BUILDING_COEF = 1.5F;
		public const float POINT_BOUND_RADIUS = 150;

		/// <summary>
		/// Animated end of the move arrow; FindPointInDirection measures directions from it in
		/// unit-move mode.
		/// </summary>
		private Vector2 targetPosition;
		private bool isMoveUnitsEnabled;
		private Vector2 manualModeDirection;
		/// <summary>
		/// True while the left stick is steering the free cursor; UpdateManualCursor does nothing
		/// while it is false.
		/// </summary>
		private bool isManualMove { get; set; }

		/// <summary>
		/// Clamp area built only from avaliablePoints, while globalPointsZone covers every point on
		/// the map.
		/// </summary>
		private PointsZone pointsZone;
		private PointsZone globalPointsZone;
		private PointInfo lastPointInfo;

		private PointInfo originPoint
		{
			// With module.lastPoint set, its info is returned directly. Otherwise lastPointInfo is
			// written back through the setter, which restores module.lastPoint, and the result is
			// then checked against avaliablePoints. An unavailable point is replaced by the
			// nearest available one; when none exists, the last remembered point is restored and
			// returned.
			get
			{
				if (module.lastPoint != null)
					return module.lastPoint.info as PointInfo;

				if (lastPointInfo != null)
					originPoint = lastPointInfo;

				var current = module.lastPoint != null ? module.lastPoint.info as PointInfo : null;
				if (current != null && !avaliablePoints.Contains(current))
				{
					current = GetNearestAvaliablePoint(current);
					if (current == null)
					{
						if (lastPointInfo != null)
							module.lastPoint = lastPointInfo.viewController;
						return lastPointInfo;
					}

					lastPointInfo = current;
				}
				return current;
			}
			set
			{
				// A non-null value is remembered in lastPointInfo so the getter can restore it
				// later; null only clears the module's selection.
				if (value != null)
				{
					lastPointInfo = value;
					module.lastPoint = value.viewController;  
				}
				else
				{
					module.lastPoint = null;
				}
			}
		}

		private PointInfo _breathingPoint;
		private PointInfo breathingPoint
		{
			get { return _breathingPoint; }
			// Deselects the old point's visual before selecting the new one, so at most one point
			// shows the highlight; assigning the same point does nothing.
			set
			{
				if (_breathingPoint == value)
					return;
				if (breathingPoint != null && 
					breathingPoint.viewController != null && 
					breathingPoint.viewController.visual != null)
					breathingPoint.viewController.visual.OnDeselect();
				_breathingPoint = value;
				if (breathingPoint != null && 
					breathingPoint.viewController != null && 
					breathingPoint.viewController.visual != null)
					breathingPoint.viewController.visual.OnSelect();
			}
		}

		/// <summary>
		/// Tween tags let each kind of pending tween be cancelled without touching the others.
		/// </summary>
		private readonly object selectTargetPointTag = new object();
		/// <summary>
		/// The 0.1 s tween under this tag works as a timer: if it still exists when the stick is
		/// released, the push counts as a flick rather than a held drag.
		/// </summary>
		private readonly object stickHoldCooldownTag = new object();
		private readonly object moveSelectorToOriginTag = new object();
		/// <summary>
		/// Fallback origin used when originPoint is null; in unit-move mode it is the point troops
		/// are sent from and is excluded from target picks.
		/// </summary>
		private PointInfo originPointCandidate;
		private PointInfo targetPoint;
		private Vector2 lastTargettingDirection;

		private bool isNeedToHideSelector
		{
			// True when a skill is active but has no point filter; the selector is then neither
			// shown nor moved.
			get { return skillElement != null && skillPointsFilter == null; }
		}

		private Vector2 manualPoint
		{
			get { return _manualPoint; }
			// The cursor position is forwarded to battle input only while the joystick was the
			// last input source, so mouse or touch input is not overridden.
			set
			{
				_manualPoint = value;
				if (JoystickInputModule.lastInputSource == InputSource.Joystick)
					Battle.current.input.OnMoveWithoutScreenConversion(value);
			}
		}

		public override Vector2 CurrentPosition { get { return manualPoint; } }

		private Vector2 _manualPoint;
		private bool isCursorInMove;
		private bool isDpadPressed = false;
		private SkillElement skillElement;
		private SkillPointsFilter skillPointsFilter;
		private System.Action setSkillAction;

		public Vector2 cursorPosition
		{
			get
			{
				// In unit-move mode the cursor is the target point, falling back to zero;
				// otherwise it is the origin point, falling back to the selector position.
				if (isMoveUnitsEnabled)
				{
					return targetPoint != null ? targetPoint.GetPosition() : Vector2.zero;
				}

				return originPoint != null? originPoint.GetPosition() : GetSelectorPosition();
			}
		}

		public JoystickInputStrategy1([NotNull] Module module) : base(module)
		{
			InitPositions();
		}

		public override void OnRestart()
		{
			base.OnRestart();
			InitPositions();
		}

		public void RefreshPoints()
		{
			
			// The local copy treats an inactive, completed or cancelled skill as no skill, without
			// changing the field.
			SkillElement skillElement = this.skillElement;
			if( skillElement != null )
			{
				if( !skillElement.isActivated || skillElement.isComplete || skillElement.isCancelled )
					skillElement = null;
			}
			
			avaliablePoints.Clear();
			Player me = Battle.current.players.me;
			for (var i = 0; i < Battle.current.gameplay.points.Count; i++)
			{
				var pointInfo = Battle.current.gameplay.points[i];
				// Without a skill only the player's own points are available. With a skill, every
				// point passing the filter (all points if there is none) is available, unless it
				// already carries this skill.
				if( skillElement == null )
				{
					if( Battle.current.players.IsMy(pointInfo.viewController) )
						avaliablePoints.Add(pointInfo);
				}
				else
				{
					if( skillPointsFilter == null || skillPointsFilter.TestPoint(pointInfo, me, skillElement, true) )
						if( !pointInfo.HasSkill(skillElement) )
							avaliablePoints.Add(pointInfo);
				}
				
			}
			var pointsPositions = avaliablePoints.Select(x => x.GetPosition()).ToList();
			// Points within POINT_BOUND_RADIUS of these positions form the area the free cursor is
			// clamped to in placement mode.
			pointsZone = new PointsZone(pointsPositions, POINT_BOUND_RADIUS);
		}

		private void InitPositions()
		{
			// The global zone is built before RefreshPoints because the cursor in unit-move mode
			// may travel over any point, not just available ones.
			var points = Battle.current.gameplay.points;
			var allPoints = points.Select(x => x.GetPosition()).ToList();
			globalPointsZone = new PointsZone(allPoints, POINT_BOUND_RADIUS);
			RefreshPoints();
			// The start origin is the player's point with the highest value; with none, nothing is
			// selected.
			var origin = GetPointWithMaxValue();
			if (origin == null)
				return;

			// When this battle flag is set, no house is preselected, and originPoint stays unset
			// until the player moves.
			if (!Battle.current.ContainsFlag(BattleFlags.DefaultHouseNotSelected))
			{
				originPoint = originPointCandidate = origin;
				targetPoint = FindNearestPoint(origin);
				targetPosition = targetPoint == null ? origin.GetPosition() : targetPoint.GetPosition();
				ShowSelector(originPoint.viewController);
			}
		}

		private void ShowSelector([NotNull] SceneObject obj)
		{
			if (isNeedToHideSelector)
				return;
			
			Battle.current.gameplay.ShowSelector(obj);
		}

		private PointInfo FindNearestPoint([NotNull] PointInfo origin)
		{
			var points = Battle.current.gameplay.points;
			// Searches every map point, not just available ones, by squared distance; returns null
			// when the origin is the only point.
			var nearest = points.Where(x => x != origin)
								.ToList()
								.OrderBy(x => (origin.GetPosition() - x.GetPosition()).sqrMagnitude)
								.FirstOrDefault();
			return nearest;
		}
		private PointInfo GetPointWithMaxValue()
		{
			var player = Battle.current.players.me;
			// Sorted ascending, so LastOrDefault gives the highest value; among equal values the
			// one later in list order wins.
			var orderedPoints = avaliablePoints.Where(x => x.GetOwner() == player)
				.OrderBy(x => x.GetValue());
			var max = orderedPoints.LastOrDefault();
			return max;
		}
		
		public override void OnOriginPointsChanged([NotNull] SceneObjectInfo info)
		{
			base.OnOriginPointsChanged(info);

			if (info == null)
				return;
			
			// Only the remembered point is updated, so the originPoint getter picks it up on its
			// next read.
			var originPoint = info as PointInfo;
			lastPointInfo = originPoint;
		}

		private void ResetManualPoint()
		{
			if (Battle.current == null)
				return;
			
			// If the origin was lost, the candidate is used. The manual point is placed on the
			// origin first and then moved to the target in unit-move mode, so the cursor ends
			// where the arrow points.
			if (originPoint == null)
				originPoint = originPointCandidate;
			
			if (originPoint == null)
				return;
			
			manualPoint = originPoint.GetPosition();
			
			ShowSelector(originPoint.viewController);
			if (isMoveUnitsEnabled)
			{
				manualPoint = targetPoint == null ? originPoint.GetPosition() : targetPoint.GetPosition();
			}
		}

		private void HandleUnitMoveMode(JoystickEventData eventData)
		{
			if (originPoint == null)
				return;
			
			// Only events carrying a mode change are handled, and the work below runs only when
			// the move state actually flips.
			if (!eventData.useMode)
				return;
			
			var lastVal = isMoveUnitsEnabled;
			isMoveUnitsEnabled = eventData.mode == Mode.UnitsMove;
			if (lastVal == isMoveUnitsEnabled)
				return;
			
			// Units can only be sent from the player's own point, so move mode is refused when the
			// origin belongs to someone else.
			if (originPoint != null && !Battle.current.players.IsMy(originPoint.viewController))
				isMoveUnitsEnabled = false;
			
			// Pending flick and arrow tweens from the old mode are dropped so they cannot finish
			// in the new one.
			TweenerGlobal.gameTimeInstance.removeTweens(stickHoldCooldownTag);
			TweenerGlobal.gameTimeInstance.removeTweens(selectTargetPointTag);
			if (isMoveUnitsEnabled)
			{
				if (isManualMove)
				{
					// Move mode is switched off for a moment so ProcessAxisDrop takes its
					// placement branch and snaps the origin under the dragged cursor before arrows
					// are shown.
					isMoveUnitsEnabled = false;
					ProcessAxisDrop(POINT_BOUND_RADIUS);
					isMoveUnitsEnabled = true;
				}

				//если есть ручное перемещение с другого dpad, то сбрасываем выставленные точки и выставляем две ближайшие
				if (originPoint == null)
					originPoint = GetNearestAvaliablePoint(originPoint);

				// When no target exists yet, the point nearest the origin is used, so entering
				// move mode always shows an arrow if the map has a second point.
				if (targetPoint == null && (originPoint ?? originPointCandidate) != null)
					targetPoint = FindNearestPoint(originPoint ?? originPointCandidate);

				if (originPoint != null)
				{
					//стоим в точке, нужно передвинуть курсор
					if (originPoint == targetPoint)
						targetPoint = FindNearestPoint(originPoint);
					
					OnDrag(originPoint, targetPoint);
				}
				else if (originPointCandidate != null && targetPoint != null)
				{
					if (originPointCandidate == targetPoint)
						targetPoint = FindNearestPoint(originPointCandidate);
					
					OnDrag(originPointCandidate, targetPoint);
				}

				if (targetPoint != null || originPoint != null)
				{
					manualPoint = targetPoint == null ? originPoint.GetPosition() : targetPoint.GetPosition();	
				}
			}
			else
			{
				// Leaving move mode hides the arrow but keeps the cursor on the last target.
				Battle.current.gameplay.HideArrow();
				if (targetPoint != null)
					manualPoint = targetPoint.GetPosition();
			}
			manualModeDirection = Vector2.zero;
			isManualMove = false;
		}

		public override void HandleJoystickInput(JoystickEventData eventData)
		{
			if (eventData.inputSource != InputSource.Joystick)
				return;

			// The mode is processed before the action, so an event carrying both acts in the new
			// mode.
			HandleUnitMoveMode(eventData);

			if (eventData.useAction)
			{
				// Any action closes an open building menu first.
				module.onTryToHideBuildingMenu.Invoke(null);
				switch (eventData.action)
				{
					// Each percent button sends that share of units along the current arrow;
					// MoveUnits ignores it outside move mode.
					case Action.Percent25:
						MoveUnits(0.25F, eventData);
						break;
					case Action.Percent50:
						MoveUnits(0.5F, eventData);
						break;
					case Action.Percent75:
						MoveUnits(0.75F, eventData);
						break;
					case Action.Percent100:
						MoveUnits(1F, eventData);
						break;
					case Action.UpgradeToNextLevel:
						// по Дпаду+А отображаем меню с улучшениями для бота
						if (originPoint != null)
							originPoint.viewController.OnPointerDoubleClick();
						break;
					case Action.ActivateCurrentSkill:
						if( skillElement != null )
							skillElement.skillItem.OnMouseDown(skillElement.mousePosition, PointerEventData.InputButton.Left);
						break;
					case Action.CancelCurrentSkill:
						Battle.current.skills.CancelAll(Battle.current.players.me);
						break;
					// Other actions, including the left stick, go to cursor movement.
					default:
						ProcessManualCursorMoving(eventData);
						break;
				}
			}
			else if (eventData.mode == Mode.UpgradeMenu)
			{
				var point = originPoint;
				if (point != null)
					module.onToggleBuildingMenu.Invoke(point.viewController);
			}
			// Switching to any non-default mode cancels the player's active skills.
			if (eventData.useMode && eventData.mode != Mode.Default)
			{

				if (skillElement != null)
				{
					Battle.current.skills.CancelAll(Battle.current.players.me);
				}
			}
		}

		private void StopStickMoving()
		{
			isCursorInMove = false;
			
			// This branch covers two cases: no skill is active, or a skill with a point filter is
			// active.
			if (skillElement == null || skillPointsFilter != null)
			{
				// The cooldown tag still existing means the stick was released within 0.1 s: a
				// flick that jumps to the point in the pushed direction. If no point lies that
				// way, the nearest point to the cursor is used instead.
				if (TweenerGlobal.gameTimeInstance.hasTag(stickHoldCooldownTag))
				{
					TweenerGlobal.gameTimeInstance.removeTweens(stickHoldCooldownTag);
					if (manualModeDirection.sqrMagnitude > 0.001f)
					{
						var normalizedDirection = manualModeDirection;
						normalizedDirection.Normalize();
						lastTargettingDirection = normalizedDirection;
						if (!SelectPointByDirection(lastTargettingDirection))
							ProcessAxisDrop(AVOID_BUILDING_COEF);
					}
				}
				else // перемещаемся ближе к курсору
				{
					ProcessAxisDrop(AVOID_BUILDING_COEF);
				}
			}
			//с фильтром
			else if (skillElement != null && skillPointsFilter != null)
			{
				ProcessAxisDrop(AVOID_BUILDING_COEF);
			}
			// While the module waits for a skill, the manual flag stays set.
			if (!module.waitForSkill)
				isManualMove = false;
			manualModeDirection = Vector2.zero;
		}

		private void MoveSelectorToOrigin()
		{
			PointInfo targetPoint = originPoint;
			// With a point filter, the destination is the point nearest the cursor that passes the
			// filter rather than the origin; with no match nothing moves.
			if( skillPointsFilter != null )
			{
				var player = Battle.current.players.me;
				var pointByManual = module.GetNearest(manualPoint, -1, view =>
				{
					PointInfo point = view.info as PointInfo;
					return skillPointsFilter.TestPoint(point, player, skillElement, true);
				});
				if( pointByManual == null ) return;
				targetPoint = pointByManual.info as PointInfo;
			}
			
			if( targetPoint == null ) return;
			
			TweenerGlobal.gameTimeInstance.removeTweens(moveSelectorToOriginTag);
			Vector2 pos = GetSelectorPosition();
			Vector2 target = targetPoint.GetPosition();
			// manualPoint jumps to the destination at once, while only the drawn selector slides
			// over 0.1 s from its current screen position.
			manualPoint = target;
			TweenerGlobal.gameTimeInstance.addTween(moveSelectorToOriginTag, 0.1F).tag(moveSelectorToOriginTag).onUpdate((o, val) =>
			{
				
				Vector2 screenPos = Vector2.Lerp(pos, target, val);
				if (!isNeedToHideSelector && Battle.current != null)
					Battle.current.gameplay.SetSelectorPosition(screenPos);
			});
		}

		private bool ProcessManualCursorMoving(JoystickEventData eventData)
		{
			if (Battle.current == null || Battle.current.status != Battle.Status.Started)
				return false;
			if (eventData.action != Action.LeftStick)
				return false;
			// Stick release ends movement. Only analog and down events steer; other action types
			// report that nothing was handled.
			if (eventData.actionType == JoystickActionType.Up)
			{
				StopStickMoving();
				return true;
			}
			if (eventData.actionType != JoystickActionType.Analog && eventData.actionType != JoystickActionType.Down)
				return false;
			
			// On the first event of a push, the flick timer restarts and the free cursor starts
			// from the target (move mode) or from the origin (placement mode).
			if( !isManualMove )
			{
				TweenerGlobal.gameTimeInstance.removeTweens(stickHoldCooldownTag);
				TweenerGlobal.gameTimeInstance.addTween(stickHoldCooldownTag, 0.1F, 0F, 0F).tag(stickHoldCooldownTag, Battle.current);
				if( skillElement == null || skillPointsFilter != null )
				{
					var point = targetPoint != null ? targetPoint : originPoint;
					// если режим отправки войск, то запоминаем позицию курсора в момент перехода
					if (isMoveUnitsEnabled && point != null)
					{
						manualPoint = point.GetPosition();
					}
					// иначе - точку выставления здания
					else if( skillElement == null )
					{
						if (originPoint == null)
							originPoint = GetNearestAvaliablePoint(originPoint);
						
						if (originPoint == null)
							return false;
						
						manualPoint = originPoint.GetPosition();
					}
				}
			}

			isManualMove = true;
			// направление для ручного курсора сглаживается
			if (eventData.delta.sqrMagnitude < manualModeDirection.sqrMagnitude)
			{
				manualModeDirection = Vector2.Lerp(manualModeDirection, eventData.delta, 0.7F);
			}
			else
			{
				manualModeDirection = eventData.delta;
			}
			return true;
		}

		private PointInfo GetNearestAvaliablePoint(PointInfo nearest = null)
		{
			// Linear scan over available points by squared distance, keeping the first on ties. An
			// origin that is itself available is returned unchanged, at distance 0. With no
			// reference point, the highest-value own point is returned.
			if (avaliablePoints.Count == 0)
				return null;

			var origin = nearest ?? originPoint;
			if (origin == null)
				return GetPointWithMaxValue();
			
			var oPosition = origin.GetPosition();
			float minSqrMagnitude = float.PositiveInfinity;
			PointInfo nearestPoint = null;
			for (int i = 0; i < avaliablePoints.Count; i++)
			{
				var point = avaliablePoints[i];
				var v = (point.GetPosition() - oPosition).sqrMagnitude;
				if (v < minSqrMagnitude)
				{
					minSqrMagnitude = v;
					nearestPoint = point;
				}
			}
			return nearestPoint;
		}

		private PointInfo GetNearestToCursorPoint(float avoidOriginBuildingCoeff = 1.5F)
		{
			// The origin is restored from the candidate or the best own point before searching, so
			// this call may change originPoint.
			if (originPoint == null)
				originPoint = originPointCandidate != null ? originPointCandidate: GetPointWithMaxValue();
			
			if (originPoint == null)
				return null;
			
			var oPosition = originPoint.GetPosition();
			
			// The dot test keeps only own points lying ahead of the origin in the cursor's
			// direction; the origin passes because its offset is zero.
			var dir = (manualPoint - oPosition);
			var nearest = avaliablePoints?
				.Where(
					x => x.viewController != null &&
					     Battle.current.players.IsMy(x.viewController) &&
					     Vector2.Dot(x.GetPosition() - oPosition, dir) >= 0
				)
				.Select(x =>
				{
					var sqrMagnitude = (x.GetPosition() - manualPoint).sqrMagnitude;
					
					
					// Example with coefficient 1.5: an origin 100 units from the cursor scores
					// 15000, so a point 110 units away (12100) wins over it.
					if (x == originPoint)
						sqrMagnitude *= avoidOriginBuildingCoeff;// чем больше коэфициент, тем дальше становятся все не занятые здания перед тем на котором мы стоим
	
					return new { point = x, sqrMagnitude };
				})
				.OrderBy(x => x.sqrMagnitude)
				.FirstOrDefault();

			return nearest != null ? nearest.point : null;
		}

		private void SetNearestToCursorPoint(float avoidOriginBuildingCoeff = 1.5F)
		{
			var newPoint = GetNearestToCursorPoint(avoidOriginBuildingCoeff);
			if (newPoint != null)
				originPoint = originPointCandidate = newPoint;
		}

		private void ProcessAxisDrop(float avoidOriginBuildingCoeff = 1.5F)
		{
			// In placement mode the origin snaps to the point nearest the cursor. In move mode the
			// target becomes the map point nearest the cursor other than the origin, and the arrow
			// is animated toward it.
			if (!isMoveUnitsEnabled)
			{
				SetNearestToCursorPoint(avoidOriginBuildingCoeff);
				MoveSelectorToOrigin();
			}
			else
			{
				var points = Battle.current.gameplay.points;
				var newPoint = points
					.Where(x => x != originPoint)
					.OrderBy(x => (x.GetPosition() - manualPoint).sqrMagnitude)
					.FirstOrDefault();
				if (newPoint == null)
					Battle.current.gameplay.HideArrow();
				else
				{
					targetPoint = newPoint;
					targetPosition = targetPoint.GetPosition();
					SelectTargetPoint(originPoint, manualPoint, targetPoint);
				}
			}
		}

		private void UpdateManualCursor(float deltaTime)
		{
			if (Battle.current == null || Battle.current.status != Battle.Status.Started)
				return;
			
			// нельзя обрабатывать передвижение курсора, если последнее действие совершал не стик
			if (JoystickInputModule.lastInputSource != InputSource.Joystick)
				return;

			// ручного перемещения сейчас нет
			if (!isManualMove)
				return;
			
			if (originPoint == null)
				return;
			
			if (manualModeDirection.sqrMagnitude < 0.0001F)
				return;
			
			// The cursor is then clamped to a zone: the global one in move mode, or in placement
			// mode the available-points zone (or the global zone for a skill without a filter).
			var direction = manualModeDirection * MANUAL_POINT_VELOCITY * deltaTime;
			manualPoint += direction;
			if (isMoveUnitsEnabled)
			{
				manualPoint = globalPointsZone.FilterPoint(manualPoint, manualModeDirection);
				
				// In move mode the arrow follows the raw cursor until a point other than the
				// origin comes within the input threshold, and then snaps to that point.
				var nearest = module.GetNearest(manualPoint,
					Battle.current.parameters.input.dropNearestThreshold,
					info => info.info != originPoint);
				
				if (nearest == null)
					Battle.current.gameplay.ShowArrow(originPoint.GetPosition(), manualPoint, true, DirectionVisualizerComponent.ArrowMode.ShowArrow);
				else if (originPoint != nearest.info)
					Battle.current.gameplay.ShowArrow(originPoint.GetPosition(), nearest.GetPosition(), true, DirectionVisualizerComponent.ArrowMode.ShowArrow);
			}
			else
			{
				if (skillElement == null || skillPointsFilter != null)
				{
					manualPoint = pointsZone.FilterPoint(manualPoint, manualModeDirection);
					// The point that would be picked on release is highlighted while dragging.
					breathingPoint = GetNearestToCursorPoint(AVOID_BUILDING_COEF);
				}
				else
				{
					manualPoint = globalPointsZone.FilterPoint(manualPoint, manualModeDirection);
				}
				
				var p = manualPoint;
				if (!isNeedToHideSelector)
				{
					Battle.current.gameplay.SetSelectorPosition(p);
				}
			}
		}
		private bool SelectPointByDirection(Vector2 direction)
		{
			// In move mode the target is kept when nothing lies in the direction, and the arrow is
			// still re-animated. In placement mode the origin and cursor jump to the found point.
			// Returns false when no point lies in that direction.
			var nearest = FindPointInDirection(direction);
			if (isMoveUnitsEnabled)
			{
				if (nearest != null)
					targetPoint = nearest;

				var from = originPoint != null ? originPoint : originPointCandidate;
				SelectTargetPoint(from, manualPoint, targetPoint, OnCursorMovingDone);
			}
			else if (nearest != null)
			{
				originPointCandidate = nearest;
                
				originPoint = originPointCandidate;
				manualPoint = originPoint.GetPosition();
				OnCursorMovingDone();
				MoveSelectorToOrigin();
			}
			if (nearest == null)
			{
				isDpadPressed = false;
				isCursorInMove = false;
				return false;
			}
			isCursorInMove = true;
			
			
			return true;
		}
		
		private Vector2 GetSelectorPosition()
		{
			// Returns zero when the selector cannot be created for the current origin.
			if (!Battle.current.gameplay.CheckAndCreateSelector(originPoint))
				return Vector2.zero;
			var position = Battle.current.gameplay.selectionPosition;
			return position;
		}

		/// <summary>
		/// Нахождение точки с учетом не только расстояния, но и направления.
		/// </summary>
		[CanBeNull]
		private PointInfo FindPointInDirection(Vector2 direction)
		{
			// Candidates are measured from the selector in placement mode or from the animated
			// arrow end in move mode, with y divided by the world aspect ratio so screen
			// directions match.
			direction.Normalize();
			var cursorPosition =
				(!isMoveUnitsEnabled ? GetSelectorPosition() : targetPosition);
			var ownPlayersModule = Battle.current.players;
			var avoidPoint = (!isMoveUnitsEnabled ? originPoint : targetPoint);
			var _points = (!isMoveUnitsEnabled ? avaliablePoints : Battle.current.gameplay.points);
			var points = _points
				.Where(x =>
				{
					// с точкой, на которой мы стоим, все равно
					if (x == originPoint)
						return false;

					// с целевой таргет-точкой, если он есть (в режиме перемещения войск) все равно
					if (isMoveUnitsEnabled && x == targetPoint)
						return false;

					// в режиме выставления зданий (не перемещения войск), нужно выбирать точку в пределах "твоих" точек
					if (!isMoveUnitsEnabled)
					{
						if (!ownPlayersModule.IsMy(x.viewController))
							return false;
					}
					// если в режиме выставления войск, то точку, с которой отправляем войска выбрать не можем,
					// т.к. она зажата как originPointCandidate
					else if (x == originPointCandidate)
						return false;

					var diff = x.GetPosition() - cursorPosition;

					diff.y = diff.y / Battle.current.parameters.world.aspectRatio;
					diff.Normalize();
					// Candidates must lie roughly in front of the stick: a perpendicular point
					// (dot 0) is rejected, one at 45 degrees (dot about 0.71) is kept.
					return Vector2.Dot(direction, diff) >= 0.173F;
				})
				.OrderBy(x =>
				{
					var diff = x.GetPosition() - cursorPosition;

					diff.y = diff.y / Battle.current.parameters.world.aspectRatio;

					var magnitude = diff.magnitude;
					// The score is (90 - angle)^3 divided by squared distance, and the highest
					// score wins through LastOrDefault. Example: straight ahead at 100 units
					// scores 729000 / 10000 = 72.9.
					magnitude = Mathf.Pow(magnitude, 2F);

					float angle = Vector2.Angle(diff, direction);
					float a = 90 - angle;
					a = Mathf.Pow(a, AVOID_BUILDING_COEF);
					a *= a;

					var valuation = a / magnitude;
					// avoidPoint - точка, с которой мы отправляем в данный момент войска или на которой стоим
					// если больше, точка слегка отталкивается, оставляя возможность вернуться
					if (x == avoidPoint)
						valuation *= AVOID_BUILDING_COEF;

					return valuation;
				});
			var point = points.LastOrDefault();
			return point;
		}

		private void MoveUnits(float value, JoystickEventData eventData)
		{
			// Units are sent only in move mode, only from a known source and only to a different
			// target; the percent is set before the order is issued.
			if (!isMoveUnitsEnabled)
				return;
			var from = originPoint ?? originPointCandidate;
			if (from == null || targetPoint == null || targetPoint == from)
				return;
			module.SetUnitsPercent(value);
			if (eventData.inputSource == InputSource.Joystick)
				module.OnMoveUnits(from.viewController, targetPoint.viewController, hideArrow: false);
		}

		private void OnDrag(PointInfo from, PointInfo to)
		{
			// Drawing an arrow needs move mode and two distinct points.
			if (!isMoveUnitsEnabled || from == to || from == null || to == null)
				return;

			Battle.current.gameplay.ShowArrow(from.viewController, to.viewController, true, DirectionVisualizerComponent.ArrowMode.ShowArrow | DirectionVisualizerComponent.ArrowMode.ShowPath);
		}

		private void SelectTargetPoint([CanBeNull] PointInfo origin, Vector2 from, [CanBeNull] PointInfo to, [CanBeNull]System.Action callback = null)
		{
			if (to == null)
				return;
			
			// A new target replaces any arrow animation still running.
			TweenerGlobal.gameTimeInstance.removeTweens(selectTargetPointTag);

			var line = new Math.Line2D(from, to.GetPosition());

			var duration = 0.1F;
			TweenerGlobal.gameTimeInstance.addTween(selectTargetPointTag, duration)
				.onUpdate((obj, value) =>
					{
						// The mode is checked again on each frame because it can change during the
						// 0.1 s animation.
						if (!isMoveUnitsEnabled)
							return;
						if (origin == null)
							return;
						var p = line.GetPoint(value);
						targetPosition = p;
						Battle.current.gameplay.ShowArrow(origin.viewController, to.viewController, true, DirectionVisualizerComponent.ArrowMode.ShowArrow | DirectionVisualizerComponent.ArrowMode.ShowPath);
					})
				.onComplete(() =>
					{
						// On completion the arrow end is placed exactly on the target and the
						// callback runs.
						targetPosition = to.GetPosition();
						OnDrag(origin, to);
						if (callback != null)
							callback();
					})
				.tag(selectTargetPointTag, Battle.current);
		}

		private void OnCursorMovingDone()
		{
			if (!isCursorInMove)
				return;
			// The moving flag stays set while the D-pad is held.
			if (!isDpadPressed)
				isCursorInMove = false;
		}

		public override void Update(float deltaTime)
		{
			base.Update(deltaTime);
			// Work queued by SetSkillElement runs once here, before the cursor moves, and is then
			// cleared.
			if (setSkillAction != null)
			{
				setSkillAction();
				setSkillAction = null;
			}
			UpdateManualCursor(deltaTime);
		}

		public override void OnSkillUsed()
		{
			base.OnSkillUsed();

			ResetManualPoint();
		}

		public override void OnOwnerChanged(PointInfo point, Player oldOwner, Player newOwner)
		{
			var my = Battle.current.players.me;
			// это вообще не моя точка
			if (oldOwner != my && newOwner != my)
				return;

			RefreshPoints();

			// нас не захватили
			if (oldOwner != my)
				return;
			// мы сами захватили
			if (newOwner == my)
				return;

			// не та точка
			if (lastPointInfo != point)
				return;
			
			// Losing the remembered origin ends move mode and removes the point from selection and
			// from the screen.
			isMoveUnitsEnabled = false;
			lastPointInfo = null;

			module.selectedPoints.Remove(point.viewController);

			Battle.current.gameplay.HideSelector();
		}

		public override void SetSkillElement(SkillElement element)
		{
			base.SetSkillElement(element);
			
			
			// The base is informed even when the element is unchanged, but local state only resets
			// when it differs.
			if (element == skillElement)
				return;
			
			skillElement = element;

		    skillPointsFilter = null;
		    if( skillElement != null )
		        skillPointsFilter = skillElement.element.filter as SkillPointsFilter;
		    
		    // The setup is deferred to the next Update. If the filter leaves no points, every
		    // skill of the player is cancelled. Unless a used modifier autoselects points, the
		    // origin is snapped to the nearest available point.
		    setSkillAction = () =>
			{
				if (JoystickInputModule.lastInputSource == InputSource.Joystick)
				{
					// ищем и устанавливаем точку, если берем скил, по которому точка не выставлена
					CheckOriginPoint();

					if (skillPointsFilter != null &&
					    avaliablePoints.Count == 0)
					{
						Battle.current.skills.CancelAll(Battle.current.players.me);
						return;
					}
					
					if (originPoint != null)
					{
						manualPoint = originPoint.position;
					}
					
					MoveSelectorToOrigin();
					if (isNeedToHideSelector)
					{
						Battle.current.gameplay.HideSelector();
					}
					else if( skillElement != null )
					{
						if(skillElement.modificators.Where(x => x.isUsed == true)
							.Select(x => x.infoBase)
							.OfType<SkillPointModificatorInfoBase>()
							.All(x => !x.autoselectPoints) )
						{
							originPoint = GetNearestAvaliablePoint(originPoint);
						}
					}
				}
			};
		}

		public override void OnPointSkillDeactivated()
		{
			// The selector is moved only when the origin had to be replaced by CheckOriginPoint.
			if (JoystickInputModule.lastInputSource == InputSource.Joystick && CheckOriginPoint() == false)
			{
				if (skillElement == null || skillPointsFilter != null)
				{
					MoveSelectorToOrigin();
				}
			}
		}

		public override void OnGameUnloaded()
		{
			base.OnGameUnloaded();
			// Tweens are tagged with game-time callbacks that touch battle state, so all three
			// tags are cleared when the game unloads.
			TweenerGlobal.gameTimeInstance.removeTweens(stickHoldCooldownTag);
			TweenerGlobal.gameTimeInstance.removeTweens(selectTargetPointTag); 
			TweenerGlobal.gameTimeInstance.removeTweens(moveSelectorToOriginTag); 
		}

		public override void SetOrigin(PointInfo pointInfo)
		{
			base.SetOrigin(pointInfo);
			// The points are refreshed before assigning the origin so the getter checks it against
			// the current set.
			RefreshPoints();
			originPoint = pointInfo;
			MoveSelectorToOrigin();
		}

		private bool CheckOriginPoint()
		{
			// Returns true when the origin is still available; otherwise it replaces the origin
			// with the nearest available point, which may be null, and returns false.
			RefreshPoints();
			if(avaliablePoints.Contains(originPoint))
				return true;
			originPoint = GetNearestAvaliablePoint(originPoint);
			return false;
		}
	}
}
