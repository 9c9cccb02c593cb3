/*
 * Turns mouse, touch and joystick input on the battle map into point selection, move orders, skill
 * targeting, army-percent changes and building-menu requests. The pointer handlers share the
 * selectedPoints list and several flags. OnPointerDown can set the cancel flags so that the Up,
 * Click and Drag handlers of the same press skip their work. Results go out through the public
 * event fields, and RefreshEvents forwards several of them to battle.gameplay. A joystick strategy
 * and a TouchHandler are created in OnLoadEnd and ticked from AdvanceTick and Update. While a
 * skill waits for a target, movement and the next click go to the WaitForWorldClick callbacks
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ME;
using BRINOLIO.Database.EnergySkills;
using BRINOLIO.Database.EnergySkills.Modificators;
using BRINOLIO.Database.Input;
using BRINOLIO.Gameplay.Scene;
using BRINOLIO.Managers;
using UnityEngine;
using UnityEngine.EventSystems;

namespace BRINOLIO.Gameplay.Modules.Input
{

	[Serializable]
	public class Module : ModuleBase
	{
		#region Structs


		/// <summary>
		/// Holds one selection request from a points modificator until the next Update runs it. A
		/// deactivation of the same modificator before then drops the request.
		/// </summary>
		private struct SelectPointsByModificatorData
		{
			public int modificatorId;
			public System.Action action;

			/// <summary>
			/// Drops the pending request only when the deactivated modificator has the same
			/// uniqueId as the one that queued it.
			/// </summary>
			public void OnPointSkillDeactivated( PointsModificatorBase modificator )
			{
				if ( modificator.uniqueId != modificatorId )
				{
					return;
				}

				modificatorId = -1;
				action = null;
			}

			/// <summary>
			/// Runs the queued action at most once and then clears it, so later Update calls do
			/// nothing until SelectPointsByModificator queues another.
			/// </summary>
			public void Call()
			{
				if ( action == null )
				{
					return;
				}

				action();
				action = null;
				modificatorId = -1;
			}
		}


		#endregion
		#region Events


		/// <summary>
		/// These events are kept out of serialization. OnUnload sets every one of them to null.
		/// </summary>
		[NonSerialized]
		public PercentChanged onPercentChanged = new PercentChanged();

		[NonSerialized]
		public PointEvent onPointSelected = new PointEvent();
		[NonSerialized]
		public PointListEvent onPointsSelected = new PointListEvent();
		[NonSerialized]
		public PointEvent onPointClick = new PointEvent();
		[NonSerialized]
		public PointEvent onPointDoubleClick = new PointEvent();
		[NonSerialized]
		public PointEvent onPointDown = new PointEvent();
		[NonSerialized]
		public PointEvent onPointUp = new PointEvent();
		[NonSerialized]
		public PointEvent onPointReset = new PointEvent();

		[NonSerialized]
		public PointEvent onHideBuildingMenu = new PointEvent();
		[NonSerialized]
		public PointEvent onShowBuildingMenu = new PointEvent();
		[NonSerialized]
		public PointEvent onToggleBuildingMenu = new PointEvent();
		/// <summary>
		/// Listeners get a callback that reports whether a menu was hidden. OnPointerDown reads the
		/// result right after Invoke returns, so the callback has to be called before Invoke
		/// returns for the press to be cancelled.
		/// </summary>
		[NonSerialized]
		public TryToHideBuildingMenu onTryToHideBuildingMenu = new TryToHideBuildingMenu();

		[NonSerialized]
		public PointDragEndEvent onDragEnd = new PointDragEndEvent();
		[NonSerialized]
		public MultiPointDragEndEvent onMultiDragEnd = new MultiPointDragEndEvent();
		[NonSerialized]
		public PointDragEvent onDrag = new PointDragEvent();
		[NonSerialized]
		public PointToPointDragEvent onDragToPoint = new PointToPointDragEvent();

		/// <summary>
		/// Raised at the start of every OnPointerDown with the world position, before any menu,
		/// skill or selection check.
		/// </summary>
		[NonSerialized]
		public MouseEvent onMouseDown = new MouseEvent();
		

		public class PointEvent : ME.Events.SimpleEvent<Point> { }
		public class PointListEvent : ME.Events.SimpleEvent<List<Point>> { }
		public class PointDragEvent : ME.Events.SimpleEvent<Point, Vector2> { }
		/// <summary>
		/// The arguments are the source points, the target point (which may be null), the arrow
		/// mode and whether to hide it at once.
		/// </summary>
		public class PointToPointDragEvent : ME.Events.SimpleEvent<IEnumerable<Point>, Point, DirectionVisualizerComponent.ArrowMode, bool> { }
		/// <summary>
		/// The arguments match OnMoveUnits: source, target, hideArrow and showArrowAnimation.
		/// </summary>
		public class PointDragEndEvent : ME.Events.SimpleEvent<Point, Point, bool, bool> { }
		public class MultiPointDragEndEvent : ME.Events.SimpleEvent<IEnumerable<Point>, Point, bool, bool> { }
		public class TryToHideBuildingMenu : ME.Events.SimpleEvent<Action<bool>> { }

		public class PercentChanged : ME.Events.SimpleEvent<float> { }

		public class MouseEvent : ME.Events.SimpleEvent<Vector2> { }

		#endregion
		#region Variables
		

		/// <summary>
		/// Frame in which WaitForWorldClick started. CheckForSkill ignores clicks in that same
		/// frame, so the input that armed the skill is not taken as its target.
		/// </summary>
		private int waitForSkillFrame;

		public bool waitForSkill { get; private set; }

		/// <summary>
		/// Skill-targeting callbacks, set by WaitForWorldClick and cleared by StopWaitForClick.
		/// </summary>
		private Action<Vector2> onMoving;
		private Action<Vector2> onClick;

		/// <summary>
		/// Last rectangle built by SelectPointsByRect. OnOwnerChanged uses it to add points
		/// captured inside it while the drag is still going on.
		/// </summary>
		private Rect selectionRect;

		/// <summary>
		/// Last value accepted by OnPercentChanged. GetPercent can report 1 instead, depending on
		/// battle flags.
		/// </summary>
		private float percent;

		/// <summary>
		/// Scratch list passed to ShowSelector, refilled from selectedPoints each time.
		/// </summary>
		private readonly List<SceneObject> selectedScenePoints = new List<SceneObject>();
		/// <summary>
		/// The current selection. Element 0 is what lastPoint returns, and onPointsSelected passes
		/// this list itself to its listeners.
		/// </summary>
		public readonly List<Point> selectedPoints = new List<Point>();

		public bool mouseScrollLogging;

		/// <summary>
		/// OnEndDrag sends a drag-end move only while this is set. Both OnEndDrag and ResetDrag
		/// clear it.
		/// </summary>
		private bool dragValid;

		/// <summary>
		/// Copy of the selection taken when a Ctrl drag begins. SelectPointsByRect toggles points
		/// against it.
		/// </summary>
		private List<Point> selectedPointsBeforeDrag;

		// Флаг для отмены click-а, после действий, в которых такое поведение нежелательно.
		public bool cancelPointerUp;
		// Флаг для отмены click-а, после действий, в которых такое поведение нежелательно.
		public bool cancelPointerClick;

		/// <summary>
		/// Set by OnPointerDown when a skill takes the press. OnBeginDrag clears it and skips the
		/// drag, and OnPointerUp also clears it.
		/// </summary>
		public bool cancelPointerDrag;

		/// <summary>
		/// Stops DrawWay from running during OnDrag. It is set when a skill takes the press and
		/// cleared on every pointer up.
		/// </summary>
		public bool cancelWayDrawing;

		/// <summary>
		/// Own point hit by the last left press. OnPointerUp ignores a release over this same
		/// point, and a Ctrl rectangle selection leaves it out.
		/// </summary>
		private Point mouseDownPoint;
		/// <summary>
		/// Point hit by the previous click, or null. A double click counts only when it lands on
		/// this same point.
		/// </summary>
		private Point lastClickedPoint;

		/// <summary>
		/// World position of the press, used as one corner of the selection rectangle.
		/// </summary>
		private Vector2 beginPosition;
		private bool isRectSelection;

		/// <summary>
		/// The getter gives the first selected point or null. The setter replaces the whole
		/// selection with zero or one point, so setting a point keeps the building menu open and
		/// setting null hides it.
		/// </summary>
		public Point lastPoint
		{
			get
			{
				return selectedPoints != null && selectedPoints.Any() ? selectedPoints[0] : null;
			}
			set
			{
				selectedPoints.Clear();
				if ( value != null )
				{
					selectedPoints.Add( value );
				}
				OnSelectedPointsChanged();
			}
		}

		public Vector2 JoystickInputPosition { get { return joystickInputStrategy.CurrentPosition; } }

		private JoystickInputStrategyBase joystickInputStrategy;

		private TouchHandler touchHandler;
		
		#endregion


		#region Base methods

		public Module( Battle battle, BRINOLIO.UI.Gameplay.Gameplay.GameplayComponent root ) : base( battle, root )
		{
		}

		/// <summary>
		/// The stored percent is applied silently before the events are wired. The input strategies
		/// are created only after base.OnLoadEnd.
		/// </summary>
		public override void OnLoadEnd()
		{
			OnPercentChanged( UsersManager.instance.settings.GetArmyPercent(), false );
			RefreshEvents();
			base.OnLoadEnd();
			joystickInputStrategy = new JoystickInputStrategy1( this );
			touchHandler = new TouchHandler( this );
		}

		/// <summary>
		/// The percent is reapplied through the HUD rather than OnPercentChanged. A new
		/// TouchHandler throws away any touch state from the previous run.
		/// </summary>
		public override void OnRestart()
		{
			base.OnRestart();
			joystickInputStrategy.OnRestart();
			SetUnitsPercent( UsersManager.instance.settings.GetArmyPercent() );
			onHideBuildingMenu.Invoke( null );
			touchHandler = new TouchHandler( this );
		}

		/// <summary>
		/// Forwards the drag, move and point events to battle.gameplay.
		/// </summary>
		public void RefreshEvents()
		{
			onDrag.AddListener( OnDrag );
			onDragToPoint.AddListener( OnDrag );
			onDragEnd.AddListener( OnMoveUnits );
			onMultiDragEnd.AddListener( OnMoveUnits );
			onPointUp.AddListener( OnPointUp );
			onPointReset.AddListener( OnPointReset );
			onPointClick.AddListener( OnPointClick );
			onPointDoubleClick.AddListener( OnPointDoubleClick );
		}

		private void OnPointUp( Point point )
		{
			battle.gameplay.OnPointUp( point );
		}

		public void OnPointReset( Point point )
		{
			battle.gameplay.OnPointReset( point );
		}

		public void OnPointClick( Point point )
		{
			battle.gameplay.OnPointClick( point );
		}

		public void OnPointDoubleClick( Point point )
		{
			battle.gameplay.OnPointDoubleClick( point );
		}

		public void OnDrag( Point from, Vector2 to )
		{
			battle.gameplay.OnDrag( from, to );
		}

		public void OnDrag( Point from, Point to, Vector2 arrowTargetPosition )
		{
			battle.gameplay.OnDrag( from, to, arrowTargetPosition );
		}

		public void OnDrag( Point from, Point to, bool showArrow = false )
		{
			battle.gameplay.OnDrag( from, to, showArrow );
		}

		public void OnDrag( IEnumerable<Point> from, Point to, DirectionVisualizerComponent.ArrowMode showMode = DirectionVisualizerComponent.ArrowMode.ShowPath, bool hideImmediately = false )
		{
			battle.gameplay.OnDrag( from, to, showMode, hideImmediately );
		}

		public void OnDrag( List<Point> from, Vector2 to, DirectionVisualizerComponent.ArrowMode showMode = DirectionVisualizerComponent.ArrowMode.ShowArrow, bool hideImmediately = false )
		{
			battle.gameplay.OnDrag( from, to, showMode, hideImmediately );
		}

		public void OnMoveUnits( IEnumerable<Point> from, Point to, bool hideArrow = true, bool showArrowAnimation = false )
		{
			battle.gameplay.OnMoveUnits( from, to, hideArrow, showArrowAnimation );
		}

		public void OnMoveUnits( Point from, Point to, bool hideArrow = true, bool showArrowAnimation = false )
		{
			battle.gameplay.OnMoveUnits( from, to, hideArrow, showArrowAnimation );
		}


		/// <summary>
		/// After this, the event fields are null, so the handlers that invoke them must not run
		/// until the module is loaded again.
		/// </summary>
		public override void OnUnload( System.Action callback )
		{
			base.OnUnload( callback );
			if ( joystickInputStrategy != null )
			{
				joystickInputStrategy.OnGameUnloaded();
			}
			if ( touchHandler != null )
			{
				touchHandler.OnGameUnloaded();
			}
			joystickInputStrategy = null;
			onPercentChanged = null;
			onPointSelected = null;
			onPointClick = null;
			onPointDoubleClick = null;
			onPointDown = null;
			onPointUp = null;
			onPointReset = null;
			onHideBuildingMenu = null;
			onShowBuildingMenu = null;
			onToggleBuildingMenu = null;
			onTryToHideBuildingMenu = null;
			onDragEnd = null;
			onMultiDragEnd = null;
			onDrag = null;
			onDragToPoint = null;
			onMouseDown = null;
			onMoving = null;
			onClick = null;
			selectedPointsBeforeDrag?.Clear();
			selectedPoints?.Clear();
			selectedScenePoints?.Clear();
			mouseDownPoint = null;
			lastClickedPoint = null;
		}

		/// <summary>
		/// Converts the press position when pressPosition is true and the current position
		/// otherwise.
		/// </summary>
		public Vector2 ConvertScreenToWorld( MouseInputModule.MouseEventData eventData, bool pressPosition = false )
		{
			return ConvertScreenToWorld( pressPosition ? eventData.mouseDownPosition : eventData.position );
		}

		/// <summary>
		/// Maps the screen point into the local space of the events layer using the window's work
		/// camera. When that fails, the result is Vector2.zero, which cannot be told apart from a
		/// real point at the origin.
		/// </summary>
		public Vector2 ConvertScreenToWorld( Vector2 screenPosition )
		{
			Vector2 localScreenPos;

			if ( RectTransformUtility.ScreenPointToLocalPointInRectangle( root.layers.events, screenPosition, root.GetWindow().workCamera, out localScreenPos ) )
			{
				return localScreenPos;
			}

			return Vector2.zero;
		}

		/// <summary>
		/// Puts the module into skill targeting until CheckForSkill or StopWaitForClick ends it.
		/// Most pointer handlers return early while waitForSkill is set.
		/// </summary>
		public void WaitForWorldClick( Action<Vector2> onMoving, Action<Vector2> onClick )
		{
			this.onMoving = onMoving;
			this.onClick = onClick;

			waitForSkill = true;
			waitForSkillFrame = Time.frameCount;
			JoystickInputModule.Mode = Mode.UseSkill;
		}

		public void StopWaitForClick()
		{
			onMoving = null;
			onClick = null;
			waitForSkill = false;
			JoystickInputModule.Mode = Mode.Default;
		}

		public void SetSkillElement( SkillElement element )
		{
			joystickInputStrategy.SetSkillElement( element );
		}

		/// <summary>
		/// An unchanged value does nothing: no sound and no event. The sound is chosen by band; for
		/// example, 0.3 plays the 50 sound because it fails the 0.25 check and passes the 0.5
		/// check. Values above 1 play no sound.
		/// </summary>
		public void OnPercentChanged( float value, bool noSound = false )
		{
			if ( value != percent )
			{
				if ( noSound == false )
				{
					if ( value <= 0.25f )
						AudioManager.Play( battle.players.me.race.audioPercentChoose25 );
					else if ( value <= 0.5f )
						AudioManager.Play( battle.players.me.race.audioPercentChoose50 );
					else if ( value <= 0.75f )
						AudioManager.Play( battle.players.me.race.audioPercentChoose75 );
					else if ( value <= 1 )
						AudioManager.Play( battle.players.me.race.audioPercentChoose100 );

				}

				percent = value;
				onPercentChanged.Invoke( percent );
			}
		}

		/// <summary>
		/// Reports 1 when NoPercentChooser is set and IgnoreDefaultPercent is not. Otherwise it
		/// reports the stored percent.
		/// </summary>
		public float GetPercent()
		{
			if ( battle.ContainsFlag( BattleFlags.NoPercentChooser ) && battle.ContainsFlag( BattleFlags.IgnoreDefaultPercent ) == false )
			{
				return 1f;
			}

			return percent;
		}
		
		/// <summary>
		/// If the point is selected, only that point is removed and its selector hidden, and the
		/// method returns with dragValid unchanged. Otherwise the whole selection is cleared
		/// through lastPoint and the drag is ended.
		/// </summary>
		public void ResetDrag( Point point )
		{
			if ( selectedPoints != null && selectedPoints.Any() && selectedPoints.Contains( point ) )
			{
				selectedPoints.Remove( point );

				OnSelectedPointsChanged();

				var arg = ListPool<SceneObject>.Get();

				arg.Add( point );

				battle.gameplay.HideSelector( arg );

				ListPool<SceneObject>.Release( arg );

				return;
			}
			else
			{
				lastPoint = null;
			}

			dragValid = false;
		}

		/// <summary>
		/// With shiftUp the probe is moved up first. For example, a pointClickShifting of 20 turns
		/// (100, 50) into (100, 70) before the nearest-point search.
		/// </summary>
		public Point GetNearest( Vector2 position, float threshold, Func<SceneObject, bool> predicate = null, bool shiftUp = false )
		{
			if ( shiftUp )
			{
				position += Vector2.up * battle.parameters.input.pointClickShifting;
			}

			return battle.gameplay.GetNearestPoint( position, threshold, predicate );
		}

		/// <summary>
		/// A left drag starts a rectangle selection. Without Ctrl the selection is cleared at once;
		/// with Ctrl a copy is kept so that SelectPointsByRect can toggle against it.
		/// </summary>
		public void OnBeginDrag( MouseInputModule.MouseEventData eventData )
		{
			if ( cancelPointerDrag )
			{
				isRectSelection = false;
				cancelPointerDrag = false;
				return;
			}

			if ( !eventData.isLeftButtonPressed )
				return;

			if ( waitForSkill )
				return;

			beginPosition = ConvertScreenToWorld( eventData, pressPosition: true );

			if ( !isCtrlPressed )
				selectedPoints.Clear();
			else
			{
				selectedPointsBeforeDrag = selectedPoints.ToList();
			}

			isRectSelection = true;
		}

		/// <summary>
		/// When the left button is not pressed, an open rectangle selection is closed by clearing
		/// the flag. The recursive call then finds the flag cleared and just returns, so the
		/// rectangle is not hidden on this path.
		/// </summary>
		public void OnEndDrag( MouseInputModule.MouseEventData eventData )
		{
			if ( !eventData.isLeftButtonPressed )
			{
				if ( isRectSelection )
				{
					isRectSelection = false;
					OnEndDrag( eventData );
				}
				return;
			}

			if ( waitForSkill )
				return;

			Vector2 position;

			Point point;

			// This is selection end
			if ( isRectSelection )
			{
				// Проверяется здесь, а не в AddPoint, потому что где-то внутри обработчиков событий selectedPoints добавляется
				// в массив (возможно в OnPointClick)
				if ( selectedPoints == null || selectedPoints.Count < 1 )
				{
					// If the rectangle caught nothing, the own point nearest the press position is
					// selected instead, as if the user had clicked.
					position = ConvertScreenToWorld( eventData.mouseDownPosition );

					point = GetNearest( position, battle.parameters.input.dropNearestThreshold );

					if ( point != null && battle.players.IsMy( point ) )
					{
						lastPoint = point;
						battle.gameplay.ShowSelector( selectedPoints.Cast<SceneObject>().ToList() );
					}
					else
					{
						battle.gameplay.HideSelector( false );
					}
				}

				battle.GetRoot().HideRect();
				isRectSelection = false;
				if ( selectedPoints != null && selectedPoints.Count > 0 )
					onPointsSelected.Invoke( selectedPoints );
				return;
			}

			if ( !dragValid )
				return;

			// Outside a rectangle selection, a valid drag ends as a move from lastPoint to the
			// point nearest the release, and then the selection is cleared.
			position = ConvertScreenToWorld( eventData.position );

			point = GetNearest( position, battle.parameters.input.dropNearestThreshold );

			onDragEnd.Invoke( lastPoint, point, true, false );

			lastPoint = null;
			dragValid = false;
		}

		/// <summary>
		/// During a rectangle selection the rectangle is recomputed on each move; otherwise a path
		/// is drawn, unless a skill press cancelled it.
		/// </summary>
		public void OnDrag( MouseInputModule.MouseEventData eventData )
		{
			if ( waitForSkill )
				return;

			if ( !isRectSelection )
			{
				if ( !cancelWayDrawing )
				{
					DrawWay( eventData );
				}
			}
			else
			{
				SelectPointsByRect( eventData );
			}
		}

		/// <summary>
		/// The target passed to onDragToPoint may be null when no point is near the cursor.
		/// </summary>
		private void DrawWay( MouseInputModule.MouseEventData eventData )
		{
			if ( !eventData.isRightButtonPressed )
				return;

			// Если выбранных точек нет, то и нет смысла строить путь.
			if ( selectedPoints.Count == 0 )
				return;

			Vector2 position = ConvertScreenToWorld( eventData );

			var point = GetNearest( position, battle.parameters.input.dropNearestThreshold );

			onDragToPoint.Invoke( selectedPoints, point, DirectionVisualizerComponent.ArrowMode.ShowPath, false );

		}

		/// <summary>
		/// Builds a positive-size rectangle from the two corners. For example, begin (10, 40) and
		/// end (30, 5) give x 10, y 5, width 20 and height 35.
		/// </summary>
		private Rect ExtractRect( MouseInputModule.MouseEventData eventData )
		{
			Vector2 dragEndPosition = ConvertScreenToWorld( eventData.position );

			var rectX = Mathf.Min( dragEndPosition.x, beginPosition.x );
			var rectY = Mathf.Min( dragEndPosition.y, beginPosition.y );

			var rectWidth = Mathf.Abs( beginPosition.x - dragEndPosition.x );
			var rectHeight = Mathf.Abs( beginPosition.y - dragEndPosition.y );

			Rect rect = new Rect( rectX, rectY, rectWidth, rectHeight );

			return rect;
		}

		/// <summary>
		/// This is a mutable struct held in a field, so calls made through the field change the
		/// stored value itself.
		/// </summary>
		private SelectPointsByModificatorData selectPointsByModificatorData;

		/// <summary>
		/// The points are copied now, but the selection is applied on the next Update. On joystick
		/// input only the first point becomes the origin, and the selection is left unchanged.
		/// </summary>
		public void SelectPointsByModificator( PointsModificatorBase modificator )
		{
			selectPointsByModificatorData.modificatorId = modificator.uniqueId;

			var points = modificator.points.ToList();

			selectPointsByModificatorData.action = () =>
			{
				// Если джойстик, то выбирем только одну и сразу переодически задабриваем её позицию.
				if ( JoystickInputModule.lastInputSource == InputSource.Joystick && points.Count > 0 )
				{
					joystickInputStrategy.SetOrigin( points[0] );
				}
				else
				{
					selectedPoints.Clear();
					selectedPoints.AddRange( points.Select( x => x.viewController ) );
					battle.gameplay.ShowSelector( selectedPoints.Cast<SceneObject>().ToList() );
					OnSelectedPointsChanged();
				}
			};
		}

		/// <summary>
		/// Rebuilds the selection from scratch on every drag event. ctrlPreesed is read once, so
		/// the filter and the branch choice agree.
		/// </summary>
		private void SelectPointsByRect(MouseInputModule.MouseEventData eventData)
		{
			selectionRect = this.ExtractRect(eventData);

			bool ctrlPreesed = isCtrlPressed;

			var modifiedList = battle.gameplay.GetPointsInRect(selectionRect, x => battle.players.IsMy(x) && !(ctrlPreesed && x == mouseDownPoint)).ToList();

			// With Ctrl, the result keeps points in exactly one of the rectangle and the snapshot.
			// For example, a snapshot {A, B} and a rectangle {B, C} give {C, A}. When Ctrl is held
			// but there is no snapshot, the selection is left as it was.
			if (selectedPointsBeforeDrag != null && ctrlPreesed != false)
			{
				selectedPoints.Clear();
				for (int i = 0; i < modifiedList.Count; i++)
				{
					if (!selectedPointsBeforeDrag.Contains(modifiedList[i]))
					{
						selectedPoints.Add(modifiedList[i]);
					}
				}

				for (int j = 0; j < selectedPointsBeforeDrag.Count; j++)
				{
					if (!modifiedList.Contains(selectedPointsBeforeDrag[j]))
					{
						selectedPoints.Add(selectedPointsBeforeDrag[j]);
					}
				}
			}
			else if (ctrlPreesed == false)
			{
				selectedPoints.Clear();
				selectedPoints.AddRange(modifiedList);

				// The joystick origin follows the first captured point, or null when the rectangle
				// is empty.
				var originPoint = modifiedList.Count <= 0 ? null : modifiedList[0].info;
				joystickInputStrategy.OnOriginPointsChanged( originPoint );
			}

			battle.GetRoot().ShowRect( selectionRect );

			selectedScenePoints.Clear();

			for (int i = 0; i < selectedPoints.Count; i++)
			{
				selectedScenePoints.Add( selectedPoints[i] );
			}
			
			battle.gameplay.ShowSelector( selectedScenePoints );

			OnSelectedPointsChanged();
		}

		/// <summary>
		/// Adds the nearest own point that is not yet selected. It does not call
		/// OnSelectedPointsChanged, so the building menu is not hidden as the selection grows.
		/// </summary>
		public void SelectPointsByTouchDrag( Vector2 position, float threshold )
		{
			Point point = GetNearest( position, threshold, null, true );

			if ( point == null || !battle.players.IsMy( point ) || selectedPoints.Contains( point ) )
			{
				return;
			}

			selectedPoints.Add( point );
			
			selectedScenePoints.Clear();

			for ( int i = 0; i < selectedPoints.Count; i++ )
			{
				selectedScenePoints.Add( selectedPoints[i] );
			}

			battle.gameplay.ShowSelector( selectedScenePoints );
		}

		public Vector2 mouseMovePosition { get; private set; }

		public void DisableMultiselect()
		{
			touchHandler.multiSelect = false;
		}

		/// <summary>
		/// Skills get every mouse move. The targeting callback gets it only while waitForSkill is
		/// set.
		/// </summary>
		public void OnMove( Vector2 position )
		{
			mouseMovePosition = ConvertScreenToWorld( position );

			battle.skills.OnMouseMove( mouseMovePosition );

			if ( !waitForSkill )
				return;

			onMoving( mouseMovePosition );
		}
		
		/// <summary>
		/// Same as OnMove for a position that is already in world space.
		/// </summary>
		public void OnMoveWithoutScreenConversion( Vector2 position )
		{
			mouseMovePosition = position;
			
			battle.skills.OnMouseMove( mouseMovePosition );

			if ( !waitForSkill )
				return;

			onMoving( position );
		}

		/// <summary>
		/// Each check can end the press, in this order: a hidden menu, both buttons down, a skill
		/// taking the press, and skill targeting. Any negative threshold means
		/// clickNearestThreshold.
		/// </summary>
		public void OnPointerDown( MouseInputModule.MouseEventData eventData, float threshold = -1, bool hideMenu = true )
		{
			Vector2 position = ConvertScreenToWorld( eventData, false );

			onMouseDown.Invoke( position );

			mouseDownPoint = null;

			if ( hideMenu )
			{
				bool isMenuHidded = false;

				onTryToHideBuildingMenu.Invoke( ( res ) => { isMenuHidded = res; } );

				// A press that only closes a menu should not also click or release, so both cancel
				// flags are set.
				if ( isMenuHidded )
				{
					cancelPointerClick = true;
					cancelPointerUp = true;
					return;
				}
			}

			if ( eventData.CheckAllButtons( MouseInputModule.MouseEventData.Button.Left | MouseInputModule.MouseEventData.Button.Right ) )
			{
				// Pressing both buttons aborts a rectangle selection in progress.
				battle.GetRoot().HideRect();
				isRectSelection = false;
				return;
			}

			// Проверка нужна, потому что некоторые умения можно активировать тапом
			// Проверка сюда обязана быть вынесена, так как, после перетаскивания, на мышь накладывается некий отступ
			if ( battle.skills.OnPointerDown( position, eventData.actionButton ) )
			{
				// All four cancel flags are set so that the Up, Click, Drag and path drawing of
				// this press are skipped. OnPointerUp clears the drag and path flags.
				cancelPointerUp = true;
				cancelPointerClick = true;
				cancelWayDrawing = true;
				cancelPointerDrag = true;
				// Скиллы по кликам хоть и провоцируют разные события, 
				// но логически они отличаются от прочих событий, поэтому обработка скиллов вынесена отдельно.
				return;
			}

			if ( waitForSkill )
				return;

			if ( threshold < 0 )
				threshold = battle.parameters.input.clickNearestThreshold;

			var point = GetNearest( position, threshold, null, true );

			switch ( eventData.actionButton )
			{
				#region Left MB

				case PointerEventData.InputButton.Left:
					{
						// A press on empty space or on a point that is not ours hides the menu.
						// Without Ctrl it also clears the selection; with Ctrl the selection is
						// kept.
						if ( point == null || !battle.players.IsMy( point ) )
						{
							onHideBuildingMenu.Invoke( null );

							if ( !isCtrlPressed )
							{
								if ( selectedPoints != null )
								{
									selectedPoints.Clear();
								}
								battle.gameplay.HideSelector( false );
							}

							return;

						}

						mouseDownPoint = point;

						UsePointSelection( point );

						if ( point != null )
						{
							onPointDown.Invoke( point );
							onPointSelected.Invoke( point );

							point.DoPointerDown( PointerEventData.InputButton.Left );

							if ( hideMenu )
							{
								onHideBuildingMenu.Invoke( null );
							}
						}
						break;
					}
				#endregion

				#region Right MB

				// The building menu toggles only when the pressed point is the one and only
				// selected point. Any other press hides it. A path preview is then drawn straight
				// away.
				case PointerEventData.InputButton.Right:
					{
						if ( point != null )
						{
							if ( selectedPoints != null && selectedPoints.Count == 1 && point == selectedPoints[0] )
							{
								onToggleBuildingMenu.Invoke( selectedPoints[0] );
							}
							else
							{
								onHideBuildingMenu.Invoke( null );
							}

							point.DoPointerDown( PointerEventData.InputButton.Right );
						}
						else
						{
							onHideBuildingMenu.Invoke( null );
						}

						DrawWay( eventData );

						break;
					}

				#endregion
			}
		}
		
		/// <summary>
		/// Reads the keyboard directly, not the event data, so the result reflects Ctrl at the
		/// moment of the call.
		/// </summary>
		public static bool isCtrlPressed
		{
			get
			{
				return ( UnityEngine.Input.GetKey( KeyCode.LeftControl ) || UnityEngine.Input.GetKey( KeyCode.RightControl ) == true );
			}
		}

		/// <summary>
		/// With Ctrl, a point is toggled in or out of the selection. Without Ctrl, the selection
		/// becomes just this point.
		/// </summary>
		private void UsePointSelection( Point point )
		{
			if ( point == null )
				return;

			if(isCtrlPressed)
			{
				if( selectedPoints == null || !selectedPoints.Contains( point ) )
				{
					AddPointToSelection( point );
				}
				else
				{
					selectedPoints.Remove( point );
					OnSelectedPointsChanged();
					battle.gameplay.ShowSelector( selectedPoints.Cast<SceneObject>().ToList() );
				}
			}
			else
			{
				if (selectedPoints != null)
				{
					selectedPoints.Clear();
				}

				AddPointToSelection( point );
			}
		}

		/// <summary>
		/// Returns the target point, or null when the release was cancelled, hit nothing, or hit
		/// the same point as the press. A right release uses targetNearestThreshold, and onPointUp
		/// fires even when the point is null.
		/// </summary>
		public Point OnPointerUp( MouseInputModule.MouseEventData eventData, float threshold = -1, bool showArrow = true )
		{
			cancelWayDrawing = false;
			cancelPointerDrag = false;

			if ( cancelPointerUp )
			{
				cancelPointerUp = false;
				// Отменять дальше обработку не нужно, потому что Click и Drop точек с отменёнными Up и Click 
				// должны выполняться как обычно.
				return null;
			}

			if ( waitForSkill )
			{
				return null;
			}

			Vector2 position = ConvertScreenToWorld( eventData, false );

			var input = battle.parameters.input;

			if ( threshold < 0 )
			{
				threshold = eventData.actionButton == PointerEventData.InputButton.Right ? input.targetNearestThreshold : input.clickNearestThreshold;
			}

			var point = GetNearest( position, threshold, null, true );

			onPointUp.Invoke( point );

			if ( point == null || point == mouseDownPoint )
				return null;

			switch ( eventData.actionButton )
			{
				#region Left MB

				// Releasing the left button over another point selects it only if nothing is
				// selected yet, and only if it is ours.
				case PointerEventData.InputButton.Left:
					{
						if ( selectedPoints == null || selectedPoints.Count == 0 )
						{
							if ( battle.players.IsMy( point ) )
							{
								AddPointToSelection( point );
							}
						}

						point.DoPointerUp( PointerEventData.InputButton.Left );

						break;
					}
				#endregion

				#region Right MB

				// A right release orders every selected point to move to the released point.
				case PointerEventData.InputButton.Right:
					{
						point.DoPointerUp( PointerEventData.InputButton.Right );

						if ( selectedPoints != null && selectedPoints.Any() )
						{
							onMultiDragEnd.Invoke( selectedPoints, point, false, showArrow );
						}

						break;
					}
					#endregion
			}

			return point;
		}

		/// <summary>
		/// Fractional deltas add up until they reach a whole step, and each step changes the
		/// percent by 0.25. For example, three deltas of 0.4 give 1.2, so the shift is 1 and 0.2
		/// carries over. A delta of -1.3 gives a shift of -1 and leaves -0.3. The clamped result
		/// goes to the HUD even when the shift is 0.
		/// </summary>
		public void OnScroll(MouseInputModule.MouseEventData eventData)
		{
			if (mouseScrollLogging)
			{
				UnityEngine.Debug.Log("Mouse scroll delta y = " + eventData.verticalScroll);
			}

			float shift = 0f;

			scrollAccumulator += eventData.verticalScroll;

			if (Mathf.Abs(scrollAccumulator) >= 1.0f)
			{
				shift = (int)scrollAccumulator;
				scrollAccumulator -= shift;
			}

			var percent = GetPercent();
			percent += shift * 0.25f;
			percent = Mathf.Clamp01( percent );
			SetUnitsPercent( percent );
		}

		private float scrollAccumulator;

		/// <summary>
		/// Returns true when the click was used as a skill target. The callback runs before the
		/// wait ends, and then the joystick strategy is told that the skill was used.
		/// </summary>
		public bool CheckForSkill( Vector2 position )
		{
			if ( !waitForSkill )
				return false;

			if ( Time.frameCount == waitForSkillFrame )
				return false;

			onClick( position );
			StopWaitForClick();

			if ( joystickInputStrategy != null )
			{
				joystickInputStrategy.OnSkillUsed();
			}

			return true;
		}

		public void OnKeyboardActionFired( JoystickEventData eventData )
		{
			onHideBuildingMenu.Invoke( null );
			TryUpgradePoints( eventData );
		}

		/// <summary>
		/// Only in a started battle with a selection. When isMeCheck exists and returns true, the
		/// selected points are grouped by owner and each owner upgrades its own group; otherwise
		/// our player upgrades them all.
		/// </summary>
		private void TryUpgradePoints( JoystickEventData eventData )
		{
			if ( battle == null || battle.status != Battle.Status.Started )
			{
				return;
			}

			if ( selectedPoints == null || selectedPoints.Count == 0 )
			{
				return;
			}

			var players = battle.players;

			if ( players.isMeCheck != null && players.isMeCheck() )
			{
				var groups = new Dictionary<Player, List<Point>>();

				for ( int i = 0; i < selectedPoints.Count; i++ )
				{
					var point = selectedPoints[i];
					var owner = point.info.GetOwner();

					List<Point> selected = null;

					if ( !groups.TryGetValue( owner, out selected ) )
					{
						selected = new List<Point>();
						groups.Add( owner, selected );
					}

					selected.Add( point );
				}

				foreach ( var group in groups )
				{
					group.Key.UpgradeBuildings( group.Value, eventData.action );
				}
			}
			else
			{
				players.me.UpgradeBuildings( selectedPoints, eventData.action );
			}
		}

		/// <summary>
		/// Without a list, every selected point is reset. With a list, only the listed points that
		/// are selected are reset. In both cases the whole selection is then cleared, so unlisted
		/// points are dropped without DoPointerReset.
		/// </summary>
		public void ClearSelectedPoints(IEnumerable<Point> points = null)
		{
			if ( selectedPoints != null )
			{
				if ( points == null )
				{
					for ( int i = 0; i < selectedPoints.Count; i++ )
					{
						selectedPoints[i].DoPointerReset();

						onPointReset.Invoke( selectedPoints[i] );
					}
				}
				else
				{
					foreach ( var point in points )
					{
						if ( selectedPoints.Contains( point ) == false )
						{
							continue;
						}

						selectedPoints.Remove( point );

						point.DoPointerReset();

						onPointReset.Invoke( point );
					}
				}

				selectedPoints.Clear();
			}
			
			
			OnSelectedPointsChanged();
		}

		/// <summary>
		/// Does not check for duplicates; callers do that first. onPointClick fires before the menu
		/// check, and RefreshEvents forwards it to gameplay.OnPointClick.
		/// </summary>
		private void AddPointToSelection( Point point )
		{
			selectedPoints.Add( point );
			joystickInputStrategy.OnOriginPointsChanged( point.info );

			onPointClick.Invoke( point );

			OnSelectedPointsChanged();
			battle.gameplay.ShowSelector( selectedPoints.Cast<SceneObject>().ToList() );
		}

		/// <summary>
		/// The checks run in this order: a cancelled click, both buttons held, a non-left double
		/// click, a skill target, and the end of a drag. Only then is the click resolved against
		/// the nearest point.
		/// </summary>
		public void OnPointerClick( MouseInputModule.MouseEventData eventData, float threshold = -1 )
		{
			if ( cancelPointerClick )
			{
				cancelPointerClick = false;
				// Отменять дальше обработку не нужно, потому что на левую кнопку накладывается ограничение,
				// на тот случай, если мы хотим обработать клик по другому объекту,
				// на правую кнопку пока ограничения не накладывается.
				return;
			}

			if ( UnityEngine.Input.GetMouseButton( 0 ) && UnityEngine.Input.GetMouseButton( 1 ) )
			{
				return;
			}

			if ( !eventData.isLeftButtonPressed && eventData.isDoubleClick )
			{
				return;
			}

			if ( CheckForSkill( ConvertScreenToWorld( eventData, false ) ) )
			{
				return;
			}

			if ( dragValid || isRectSelection )
			{
				OnEndDrag( eventData );
				return;
			}

			Vector2 position = ConvertScreenToWorld( eventData, false );

			if ( threshold < 0 )
			{
				threshold = battle.parameters.input.clickNearestThreshold;
			}

			Point point = GetNearest( position, threshold, null, true );

			// A left click on empty space without Ctrl clears the selection. Either way, the
			// previous click point is reset, so a later double click cannot match.
			if ( point == null )
			{
				lastClickedPoint = point;
				// Если нажата левая кнопка и не зажат Ctrl
				if ( eventData.isLeftButtonPressed && !isCtrlPressed )
					ClearSelectedPoints();				
			}
			else
			{
				if ( eventData.isDoubleClick && lastClickedPoint == point )
				{
					OnPointerDoubleClick( point, eventData );
				}

				lastClickedPoint = point;
			}
		}

		/// <summary>
		/// The building menu may stay open only when exactly one point is selected.
		/// </summary>
		private void OnSelectedPointsChanged()
		{
			if ( selectedPoints == null || selectedPoints.Count != 1 )
			{
				onHideBuildingMenu.Invoke( null );
			}
		}

		public Point GetLastPoint()
		{
			return lastPoint;
		}

		/// <summary>
		/// onPointDoubleClick fires only when the point reports that it handled the double click.
		/// </summary>
		public void OnPointerDoubleClick( Point point, MouseInputModule.MouseEventData eventData )
		{
			if ( waitForSkill )
			{
				return;
			}

			bool pointDoubleClickHandled = point.DoPointerDoubleClick();

			if ( pointDoubleClickHandled )
			{
				onPointDoubleClick.Invoke( point );
			}
		}

		/// <summary>
		/// Goes through the HUD. The stored percent changes only if the HUD then calls
		/// OnPercentChanged.
		/// </summary>
		public void SetUnitsPercent( float value )
		{
			battle.GetRoot().hudScreen.SetPercent( value );
		}

		public void AddUnitsPercent( float value )
		{
			battle.GetRoot().hudScreen.AddPercent( value );
		}

		/// <summary>
		/// Defeat is handled even when no joystick strategy exists.
		/// </summary>
		public void OnJoystickKey( JoystickEventData eventData )
		{
			if ( eventData.action == BRINOLIO.Database.Input.Action.Defeat )
			{
				OnDefeat();

				return;
			}

			if ( joystickInputStrategy == null )
				return;

			joystickInputStrategy.HandleJoystickInput( eventData );

		}

		void OnDefeat()
		{
			battle.gameMod.ForceDefeat( battle.players.me, Battle.Results.DefeatStatus.Surrender );
		}

		public override void AdvanceTick( float deltaTime )
		{
			base.AdvanceTick( deltaTime );
			if ( joystickInputStrategy != null )
				joystickInputStrategy.AdvanceTick( deltaTime );
			if ( touchHandler != null )
				touchHandler.AdvanceTick( deltaTime );
		}

		/// <summary>
		/// After the strategy and touch updates, any pending modificator selection is applied.
		/// </summary>
		public override void Update(float deltaTime)
		{
			base.Update(deltaTime);
			if (joystickInputStrategy != null)
				joystickInputStrategy.Update(deltaTime);
			if ( touchHandler != null )
				touchHandler.Update( deltaTime );
			selectPointsByModificatorData.Call();
		}

		public void OnSkillUsed()
		{
			joystickInputStrategy.OnSkillUsed();
		}

		public void SetDefaultInputLayout()
		{
			Managers.Input.Manager.onModeChanged.Invoke( Mode.Default, InputSource.None );
			JoystickInputModule.Mode = Mode.Default;
		}

		public void SetSkillsSlotsInputLayout()
		{
			JoystickInputModule.Mode = Mode.SkillsPanel;
		}

		/// <summary>
		/// A selected point that changes owner leaves the selection. During a rectangle selection,
		/// a point inside the rectangle that becomes ours is added.
		/// </summary>
		public void OnOwnerChanged( BRINOLIO.Gameplay.Modules.Gameplay.PointInfo pointInfo, Player oldOwner, Player newOwner )
		{
			var selected = selectedPoints.FirstOrDefault( x => x.info == pointInfo );

			if ( selected != null )
			{
				selectedPoints.Remove( selected );
				battle.gameplay.HideSelector( new List<SceneObject>() { selected } );
			}
			else if ( isRectSelection && newOwner == battle.players.me && battle.gameplay.IsPointInRect( selectionRect, pointInfo ) )
			{
				selectedPoints.Add( pointInfo.viewController );

				battle.gameplay.ShowSelector( selectedPoints.Cast<SceneObject>().ToList() );
				OnSelectedPointsChanged();
			}
			if ( joystickInputStrategy != null )
				joystickInputStrategy.OnOwnerChanged( pointInfo, oldOwner, newOwner );
		}

		/// <summary>
		/// Drops selected points that are no longer ours, and checks the building menu only if
		/// something was removed.
		/// </summary>
		public void RefreshJoystickPointsZone()
		{
			joystickInputStrategy.RefreshActivePointsZone();
			if ( selectedPoints == null )
				return;
			var count = selectedPoints.Count;
			selectedPoints.RemoveAll( x => !battle.players.IsMy( x.info ) );
			if ( count != selectedPoints.Count )
				OnSelectedPointsChanged();
		}

		public void OnPointSkillDeactivated( PointsModificatorBase modificator )
		{
			selectPointsByModificatorData.OnPointSkillDeactivated( modificator );
			joystickInputStrategy.OnPointSkillDeactivated();
		}

		/// <summary>
		/// Each touch entry marks touch as the last input source, even when there is no handler to
		/// pass the touch to.
		/// </summary>
		public void OnDoubleTouch( Vector2 position, int fingerId )
		{
			JoystickInputModule.lastInputSource = InputSource.Touch;
			if ( touchHandler == null )
			{
				return;
			}
			touchHandler.OnDoubleTouch( position, fingerId );
		}

		public void OnTouchDown( Vector2 position, int fingerId )
		{
			JoystickInputModule.lastInputSource = InputSource.Touch;
			if ( touchHandler == null )
			{
				return;
			}

			touchHandler.OnTouchDown( position, fingerId );
		}

		public void OnTouchUp( Vector2 position, int fingerId )
		{
			JoystickInputModule.lastInputSource = InputSource.Touch;
			if ( touchHandler == null )
			{
				return;
			}

			touchHandler.OnTouchUp( position, fingerId );
		}

		public void OnTouchDrag( Vector2 position, int fingerId )
		{
			JoystickInputModule.lastInputSource = InputSource.Touch;
			if ( touchHandler == null )
			{
				return;
			}
			touchHandler.OnTouchDrag( position, fingerId );
		}

		
		#endregion
	}
}
