/*
 * Turns raw per-finger touch events into the gameplay module's mouse-style pointer calls,
 * building-menu toggles and an animated drag arrow. For each finger, OnTouchDown, OnTouchDrag and
 * OnTouchUp are expected in that order. They share per-finger down flags and timestamps, the point
 * pressed, the last selected point and the drag state. Finger 0 selects, taps and drags; another
 * finger sends a right-button press, and a quick tap of all fingers together toggles multi-select.
 * OnTouchDrag only sets a target, and Update moves the arrow toward it each frame through
 * AnimateDrag.
 */
using UnityEngine;
using BRINOLIO.UI.Gameplay.HUD;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Database;
using BRINOLIO.Database.Input;
using UnityEngine.EventSystems;
using UnityEngine.UI.Windows;
using BRINOLIO.Gameplay.Scene;
using System.Collections.Generic;
using System;
using BRINOLIO.Managers;

namespace BRINOLIO.Gameplay.Modules.Input {
	public class TouchHandler {

		/// <summary>
		/// Double-tap window in seconds; OnTouchUp compares it in milliseconds, so two finger-0
		/// releases at most 300 ms apart on the same point count as a double tap.
		/// </summary>
		public static readonly float DOUBLE_TOUCH_INTERVAL = 0.3f;
		public static readonly float SHOW_BULDING_MENU_DELAY = 0.2f;
		/// <summary>
		/// Largest drag, in screen pixels, that still lets a release toggle the building menu; it
		/// is squared to 10000 before being compared with maxSqrDistanceFromFingerDown.
		/// </summary>
		public static readonly float MIN_DRAG_DISTANCE_FOR_BUILDING_MENU = 100f;

		/// <summary>
		/// Per-finger state indexed by fingerId and sized to MAX_FINGERS_COUNT; each touch handler
		/// returns early for larger ids, so indexing stays in range.
		/// </summary>
		private readonly bool[] fingerDown = new bool[TouchInputModule.MAX_FINGERS_COUNT];
		/// <summary>
		/// Last press and release time of each finger. CheckMultiSelect reads them and is the only
		/// place that clears them, so older taps stay here until a toggle happens.
		/// </summary>
		private readonly DateTime?[] touchDownTime = new DateTime?[TouchInputModule.MAX_FINGERS_COUNT];
		private readonly DateTime?[] touchUpTime = new DateTime?[TouchInputModule.MAX_FINGERS_COUNT];

		public readonly Module module;
		/// <summary>
		/// First selected point after the previous finger-0 release; it is used to detect a second
		/// tap on the same point and to decide whether a new press hides the building menu.
		/// </summary>
		private Point lastSelectedPoint;
		/// <summary>
		/// Point under finger 0 when it was pressed; it is cleared when another finger goes down,
		/// so that release is not treated as a tap on the point.
		/// </summary>
		private Point touchDownPoint;
		/// <summary>
		/// Time of the previous finger-0 release, which starts the double-tap window.
		/// </summary>
		private DateTime? fingerUpTime;
		
		/// <summary>
		/// Set when a press lands on the building menu; it makes drags get ignored and swallows
		/// exactly one later release.
		/// </summary>
		private bool ignoreTouchUp;
		private bool hasDragged;
		private bool isMultiselectJustActivated;

		private Vector2 fingerDownPosition;
		/// <summary>
		/// Largest squared screen distance finger 0 has moved since it went down; keeping it
		/// squared avoids a square root per drag event.
		/// </summary>
		private float maxSqrDistanceFromFingerDown;

		/// <summary>
		/// World-space drag target and the animated arrow position that AnimateDrag moves toward
		/// it.
		/// </summary>
		private Vector2 targetDragPosition;
		private Vector2 curentDragPosition;
		
		private bool _multiSelect;
		/// <summary>
		/// Becomes true once the arrow has reached a snapped target point and its arrow-and-path
		/// display has been sent, so that display is sent only once until the arrow leaves.
		/// </summary>
		private bool isArrowAtTarget;
		private Point arrowTarget;
		

		public TouchHandler(Module module) {
			this.module = module;

			if(JoystickInputModule.lastInputSource == InputSource.Touch) 
				this.module.lastPoint = null;
		}

		/// <summary> /// Проверка, нажат ли хотя бы один палец, кроме первого /// </summary>
		private bool isSecondFingerPressed{
			get
			{
				// Starts at index 1 because finger 0 is the primary finger.
				for(int i = 1; i < fingerDown.Length; i++) {
					if(fingerDown[i])
						return true;
				}
				return false;
			}
		}

		private bool isAllFingersUp{
			get {
				for(int i = 0; i < fingerDown.Length; i++) {
					if(fingerDown[i])
						return false;
				}
				return true;
			}
		}

		public bool multiSelect{
			get{
				return _multiSelect;
			}
			set{
				// Assigning the current value does nothing, so the selection is cleared only on a
				// real change.
				if(_multiSelect == value) return;
				_multiSelect = value;
				module.ClearSelectedPoints(null);
				
				// True only when switching on.
				isMultiselectJustActivated = _multiSelect;
				
				List<BRINOLIO.Gameplay.Modules.Gameplay.PointInfo> points = Battle.current.gameplay.points;
				// Every point on the map is told the new mode.
				for (int i = 0; i < points.Count; i++) {
					points[i].SetMultiselectMode( _multiSelect);
				}
			}
		}
		
		public void OnDoubleTouch(Vector2 position, int fingerId) {
			if( Battle.current == null || Battle.current.status != Battle.Status.Started) return;
			MouseInputModule.MouseEventData eventData = new MouseInputModule.MouseEventData();
			eventData.position = position;
			eventData.mouseDownPosition = position;
			eventData.isDoubleClick = true;
			// When points are already selected, the double tap is sent as a right click; otherwise
			// it is sent as a left click.
			eventData.actionButton = module.selectedPoints.Count != 0 ? PointerEventData.InputButton.Right : PointerEventData.InputButton.Left;
			
			module.OnPointerClick(eventData, -1f);
			module.onHideBuildingMenu.Invoke(null);

		}

		/// <summary>
		/// Returns true when the current raycast of any finger slot, not just fingerId, hits an
		/// object under a BuildingMenuComponent. Returns false when the current input module is not
		/// a WindowSystemInputModule.
		/// </summary>
		private static bool IsBuildingMenu(int fingerId) {
			WindowSystemInputModule windowSystemInputModule = EventSystem.current.currentInputModule as WindowSystemInputModule;
			if(windowSystemInputModule != null) {
				for(int i = 0; i < TouchInputModule.MAX_FINGERS_COUNT; i++) {
					GameObject go = windowSystemInputModule.GetCurrentRaycast(i).gameObject;
					if(go != null) {
						BuildingMenuComponent buildingScroll = ME.Utilities.FindReferenceParent<BuildingMenuComponent>(go);
						if(buildingScroll != null) {
							return true;
						}
					}
				}
			}
			return false;
		}
		
		/// <summary> /// Проверка быстрого касания всеми пальцами одновременно и переключение мультивыбора /// </summary>
		/// <returns><c>true</c>, если мультивыбор переключён, <c>false</c> иначе.</returns>
		private bool CheckMultiSelect(){
			// Нужно опустить все пальцы
			Battle battle = Battle.current;
			if(battle == null) return false;
			// A toggle needs every finger to be up and every finger slot to hold both a press and
			// a release time, so all MAX_FINGERS_COUNT fingers must have taken part.
			for(int i = 0; i < fingerDown.Length; i++) {
				if(fingerDown[i])
					return false;
			}

			// Найти, когда пальцы были нажаты
			DateTime minTouchDownTime = DateTime.Now;
			DateTime maxTouchDownTime = minTouchDownTime;
			DateTime minTouchUpTime = minTouchDownTime;
			DateTime maxTouchUpTime = minTouchDownTime;
			// These flags make the first slot always seed the min and max values, since the
			// variables start at DateTime.Now only as placeholders to be overwritten.
			bool boolMinTouchDownTime = false;
			bool boolMaxTouchDownTime = false;
			bool boolminTouchUpTime = false;
			bool boolmaxTouchUpTime = false;
			for(int i = 0; i < touchDownTime.Length; i++) {
				// Значит, пальцы не были нажаты
				if(!touchDownTime[i].HasValue)
					return false;
				if(!boolMinTouchDownTime || DateTime.Compare(minTouchDownTime, touchDownTime[i].Value) > 0) {
					minTouchDownTime = (DateTime)touchDownTime[i];
					boolMinTouchDownTime = true;
				}
				if(!boolMaxTouchDownTime || DateTime.Compare(maxTouchDownTime, touchDownTime[i].Value) < 0) {
					maxTouchDownTime = (DateTime)touchDownTime[i];
					boolMaxTouchDownTime = true;
				}
			}

			// Найти, когда пальцы были отпущены
			for(int i = 0; i < touchUpTime.Length; i++) {
				// Значит, пальцы не были отпущены
				if(!touchUpTime[i].HasValue)
					return false;
				if(!boolminTouchUpTime || DateTime.Compare(minTouchUpTime, touchUpTime[i].Value) > 0) {
					minTouchUpTime = (DateTime)touchUpTime[i];
					boolminTouchUpTime = true;
				}
				if(!boolmaxTouchUpTime || DateTime.Compare(maxTouchUpTime, touchUpTime[i].Value) < 0) {
					maxTouchUpTime = (DateTime)touchUpTime[i];
					boolmaxTouchUpTime = true;
				}
			}

			// Все пальцы должны быть нажаты раньше, чем отпущен первый из них
			int compareMaxDownMinUp = DateTime.Compare(maxTouchDownTime, minTouchUpTime);
			// The latest press must come before the earliest release, so all fingers were down
			// together at some moment.
			if(compareMaxDownMinUp >= 0) {
				return false;
			}
				
			
			// Время для нажатия/отпускания всех пальцев (в миллисекундах): если больше этого лимита:
			// отпускания пальцев было медленным, или нажатий было медленным
			float maxTimeLimit = battle.parameters.input.multiselectTouchMaxDuration * 1000f;
			float maxTimeSpawUp = (float)Mathf.Abs((float)maxTouchDownTime.Subtract(minTouchDownTime).TotalMilliseconds);
			float maxTimeSpawDown = (float)Mathf.Abs((float)maxTouchUpTime.Subtract(minTouchUpTime).TotalMilliseconds);
			if ((maxTimeSpawUp > (maxTimeLimit)) || (maxTimeSpawDown > (maxTimeLimit))) {
				return false;
			}

			// The timestamps are cleared so the same taps cannot toggle the mode a second time.
			for(int i = 0; i < touchDownTime.Length; i++)
				touchDownTime[i] = null;

			for(int i = 0; i < touchUpTime.Length; i++)
				touchUpTime[i] = null;

			multiSelect = !multiSelect;
			return true;
		}
		
		/// <summary> /// Нажатие на тач /// </summary>
		public void OnTouchDown(Vector2 position, int fingerId) {
			// Offline battles get no touch handling here.
			if( Battle.current == null || Battle.current.status != Battle.Status.Started || Battle.current.isOffline) return;
			if( fingerId >= TouchInputModule.MAX_FINGERS_COUNT) return;
			
			fingerDown[ fingerId ] = true;
			touchDownTime[ fingerId ] = DateTime.Now;
			
			// мультивыбор через 1ю активацию
			if(multiSelect){
				// With multi-select already on, a new press clears the just-activated flag. The
				// next finger-0 release that reaches that check in OnTouchUp then switches
				// multi-select off, so it lasts one gesture.
				isMultiselectJustActivated = false;
			}
			
			// A press on the building menu is left to the UI, and the flag makes OnTouchDrag and
			// the next OnTouchUp ignore it.
			if(IsBuildingMenu(fingerId)) {
				ignoreTouchUp = true;
				return;
			}
			// A press by any other finger voids the pending tap on touchDownPoint, so the later
			// finger-0 release hides the menu instead of toggling it.
			if( fingerId != 0)
				touchDownPoint = null;


			// If finger 0 goes down while another finger is already held, nothing more is done,
			// though its flag and time were recorded above.
			if( fingerId == 0 && isSecondFingerPressed)
				return;

			MouseInputModule.MouseEventData eventData = new MouseInputModule.MouseEventData();
			eventData.position = position;
			eventData.mouseDownPosition = position;

			if( fingerId == 0) {

				// Screen-space start for the drag distance that OnTouchDrag measures and OnTouchUp
				// tests.
				fingerDownPosition = position;
				maxSqrDistanceFromFingerDown = 0f;
				hasDragged = false;

				eventData.actionButton = PointerEventData.InputButton.Left;
				float dragNearestThreshold = Battle.current.parameters.input.dragNearestThreshold;
				module.OnPointerDown( eventData, dragNearestThreshold, false);
				// From here on, position is in world space, and the arrow animation starts at the
				// touched spot.
				position = module.ConvertScreenToWorld(position);
				this.curentDragPosition = position;

				var point = module.GetNearest( position, Battle.current.parameters.input.touchNearestThreshold, null, true);
				touchDownPoint = point;

				// The menu is hidden unless the press is on the point that was selected at the
				// last release.
				if( lastSelectedPoint != point || point == null) {
					module.onHideBuildingMenu.Invoke( null);
				}
			}
			else {

				module.onHideBuildingMenu.Invoke( null);
				
				// A non-primary finger sends a right-button release followed at once by a
				// right-button press at its position, using the second-touch radius and passing
				// true as the last argument.
				eventData.actionButton = PointerEventData.InputButton.Right;
				float secondTouchNearestThreshold = Battle.current.parameters.input.secondTouchNearestThreshold;
				module.OnPointerUp( eventData, secondTouchNearestThreshold, true);
				module.OnPointerDown( eventData, secondTouchNearestThreshold, true);
			}
		}

		/// <summary> /// Шагать тапом /// </summary>
		public void OnTouchUp(Vector2 position, int fingerId) {
			if( Battle.current == null || Battle.current.status != Battle.Status.Started || Battle.current.isOffline) return;
			if( fingerId >= TouchInputModule.MAX_FINGERS_COUNT) return;
			fingerDown[ fingerId ] = false;
			touchUpTime[ fingerId ] = DateTime.Now;
			
			// нажали и отпустили - обработка мультитача
			if(CheckMultiSelect()){
				return;
			}

			// Consumes the single release tied to a press on the building menu.
			if( ignoreTouchUp) {
				ignoreTouchUp = false;
				return;
			}
				
			if(IsBuildingMenu(fingerId)) {
				Battle.current.gameplay.HideArrow();
				return;
			}
				
			
			// Only finger-0 releases go on to click, select or open menus; other fingers only
			// update the flags and times above.
			if( fingerId != 0)
				return;

			MouseInputModule.MouseEventData eventData = new MouseInputModule.MouseEventData();
			eventData.position = position;
			eventData.mouseDownPosition = position;
			eventData.actionButton = PointerEventData.InputButton.Right;

			// A plain tap uses the tap radius; after a drag, or in multi-select, the drag radius
			// is used instead.
			float touchNearestThreshold = !hasDragged && !multiSelect ? Battle.current.parameters.input.touchNearestThreshold : Battle.current.parameters.input.touchDragNearestThreshold;
			
			// The release and click are sent only once no finger remains down.
			if(isAllFingersUp) {
				module.OnPointerUp( eventData, touchNearestThreshold, false);
				module.OnPointerClick( eventData, touchNearestThreshold);
			}
			Battle.current.gameplay.HideArrow();

			List<Point> selectedPoints = module.selectedPoints;
			hasDragged = false;

			Point lastPoint = lastSelectedPoint;
			// This is read after the click, so it reflects the selection this release produced,
			// while lastPoint keeps the previous one.
			lastSelectedPoint = selectedPoints == null || selectedPoints.Count <= 0 ? null : selectedPoints[0];

			if(isMultiselectJustActivated){
				isMultiselectJustActivated = false;
			}else{
				multiSelect = false;
			}
			
			position = module.ConvertScreenToWorld(position);

			Point point = module.GetNearest(position, touchNearestThreshold, null, true);
			DateTime now = DateTime.Now;

			var min = MIN_DRAG_DISTANCE_FOR_BUILDING_MENU * MIN_DRAG_DISTANCE_FOR_BUILDING_MENU;
			// A release on the pressed point after moving at most 100 pixels toggles the menu for
			// that point, unless it is a PointInfo whose base is upgrading. Any other release
			// hides the menu.
			if( touchDownPoint == point && point != null 
				&& maxSqrDistanceFromFingerDown <= min) {
				PointInfo pointInfo = point.info as PointInfo;
				if(pointInfo == null || !pointInfo.baseModule.IsUpgrading())
					module.onToggleBuildingMenu.Invoke( point);
				
			}else
				module.onHideBuildingMenu.Invoke( null);
			
			// A second tap counts only if press and release hit the same point and that point was
			// already selected after the previous release.
			if( touchDownPoint == point && point == lastPoint && point != null) {
				if( fingerUpTime.HasValue) {
					// двойной тап по одной башне
					if( ( now - fingerUpTime.Value).TotalMilliseconds <= DOUBLE_TOUCH_INTERVAL * 1000d) {
						eventData.isDoubleClick = true;
						eventData.isLeftButtonPressed = true;
						eventData.isRightButtonPressed = false;
						module.OnPointerClick( eventData, touchNearestThreshold );
						// Clearing the time stops a third quick tap from chaining another double
						// tap.
						fingerUpTime = null;
						module.onHideBuildingMenu.Invoke( null);
						return;
					}
				}
				fingerUpTime = now;
			}
			else {
				// Any other release starts a new double-tap window.
				fingerUpTime = now;
			}

		}
		
		/// <summary> /// Вести пальцем по экрану /// </summary>
		public void OnTouchDrag(Vector2 position, int fingerId) {
			if( Battle.current == null || Battle.current.status != Battle.Status.Started || Battle.current.isOffline) return;
			if( fingerId >= TouchInputModule.MAX_FINGERS_COUNT) 
				return;
			if( ignoreTouchUp)
				return;
			// Only finger 0 drags, and drags of a press on the building menu are ignored.
			if( fingerId != 0)
				return;
			var fromFingerDown = position - fingerDownPosition;
			var sqrMagnitude = fromFingerDown.sqrMagnitude;
			// Distance is measured in screen pixels, before the conversion to world space.
			maxSqrDistanceFromFingerDown = Mathf.Max( maxSqrDistanceFromFingerDown, sqrMagnitude);

			BattleParametersInfo.Input input = Battle.current.parameters.input;

			position = module.ConvertScreenToWorld(position);
			// In multi-select, the drag sweeps points under the finger into the selection.
			if( multiSelect) 
				module.SelectPointsByTouchDrag( position, input.multiSelectThreshold);
				
			// hasDragged ends up true only when something is selected. With an empty selection the
			// arrow stops animating, and the next release uses the tap radius unless multi-select
			// is on.
			hasDragged = false;

			List<Point> selectedPoints = module.selectedPoints;
			if( selectedPoints == null || selectedPoints.Count == 0) {
				return;
			}
			arrowTarget = module.GetNearest( position, input.touchDragNearestThreshold, null, true);
			
			hasDragged = true;
			// The arrow snaps to the nearest point within touchDragNearestThreshold, or follows
			// the finger when no point is near.
			targetDragPosition = arrowTarget == null ? position : arrowTarget.GetPosition();
		}

		public void Update( float deltaTime) {
			AnimateDrag( deltaTime);
		}

		public void AdvanceTick(float deltaTime) {
		}

		/// <summary>
		/// Moves curentDragPosition toward targetDragPosition at moveArrowByDragVelocity units per
		/// second and redraws the arrow. Nothing happens unless a drag set hasDragged and points
		/// are selected.
		/// </summary>
		private void AnimateDrag(float deltaTime) {

			if( !this.hasDragged)
				return;


			List<Point> selectedPoints = module.selectedPoints;
			if( selectedPoints == null || selectedPoints.Count == 0) {
				return;
			}

			float linearVelocity = Battle.current.parameters.input.moveArrowByDragVelocity;
			float delta = (float) (linearVelocity * deltaTime);

			var toTarget = (targetDragPosition - curentDragPosition);
			// Example: velocity 20 and deltaTime 0.05 give a step of 1. With 0.6 left the arrow
			// lands on the target; with 3 left it moves 1 toward it. Comparing squared lengths
			// avoids a square root.
			if( toTarget.sqrMagnitude <= (delta * delta)) {
				curentDragPosition = targetDragPosition;

				if( arrowTarget == null) {
					// With no snapped point, the arrow is redrawn at the raw position on every
					// frame.
					module.OnDrag( selectedPoints, curentDragPosition, DirectionVisualizerComponent.ArrowMode.ShowArrow, false);
				}
				else {

					// For a snapped point, the old arrow is hidden and the arrow and path are sent
					// once.
					if(!isArrowAtTarget) {
						Battle.current.gameplay.HideArrow( true);

						isArrowAtTarget = true;
						module.OnDrag(selectedPoints, arrowTarget, DirectionVisualizerComponent.ArrowMode.ShowArrow | DirectionVisualizerComponent.ArrowMode.ShowPath, true);
					}
				}
			}
			else {

				// Leaving the target hides the snapped arrow and path so the moving arrow replaces
				// them.
				if( isArrowAtTarget) {
					isArrowAtTarget = false;
					Battle.current.gameplay.HideArrow( true);
				}

				toTarget.Normalize();
				curentDragPosition += toTarget * delta;
				module.OnDrag( selectedPoints, curentDragPosition, DirectionVisualizerComponent.ArrowMode.ShowArrow, true);
			}
		}

		public void OnGameUnloaded() {
		}

	}
}
