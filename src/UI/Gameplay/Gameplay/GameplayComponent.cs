/*
 * Connects the running battle to the gameplay window: it forwards mouse and joystick input to the
 * current battle's input module, ticks the battle every frame and passes application focus changes
 * to it. OnLoadEnd must run after a battle is loaded; it subscribes the mouse handlers, creates
 * the selection rectangle pool, fetches or hides the HUD and applies point scales. OnUnload undoes
 * that setup. ShowRect and HideRect share one pooled selection rectangle. Every handler reads
 * Battle.current on each call, so it acts only while a battle exists and its status is Started.
 */
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Input;
using BRINOLIO.Gameplay.Scene;
using BRINOLIO.UI.Gameplay.HUD;
using BRINOLIO.UI.Gameplay.Selection;
using BRINOLIO.UI.Menu.Components;
using UnityEngine;
using UnityEngine.Extensions;
using UnityEngine.UI;
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Gameplay.Gameplay
{
	using BRINOLIO.Gameplay;
	using BRINOLIO.Gameplay.Modules.Input;
	using BRINOLIO.UI.Gameplay.Selection;
	using BRINOLIO.UI.Gameplay.Gameplay;

	public class GameplayComponent : WindowComponent
	{
		/// <summary>
		/// Scene containers for gameplay visuals; OnLoadEnd hides the hud layer when the battle has
		/// the NoHUD mode, and OnUnload reparents it.
		/// </summary>
		[System.Serializable]
		public class Layers {
			public Transform points;
			public RectTransform hud;
			public RectTransform selectionLayer;
			public RectTransform events;
		}

		public float gameplayScale = 1f;
		public float gameplayScaleScrollSpeed = 1f;

		/// <summary>
		/// Applied to every point's RectTransform in OnLoadEnd; for example 1.15 turns a scale of
		/// (1,1,1) into (1.15,1.15,1.15).
		/// </summary>
		public float pointsScale = 1.15f;

		/// <summary>
		/// Passed to each point's HUD SetScale in OnLoadEnd, next to pointsScale.
		/// </summary>
		public float bublesScale = 1.5f;

		public TargetPreferences targetPreferences;

		public GameplayComponent.Layers layers;

		public SelectionComponent selection;

		/// <summary>
		/// Pool template for the drag selection rectangle; OnLoadEnd pools two copies, and ShowRect
		/// spawns one of them and copies this template's transform onto it.
		/// </summary>
		public SelectionComponent selectionRect;

		public global::DirectionVisualizerComponent directionVisualizerSource;

		public BorderVisualizerComponent borderVisualizerSource;

		public BRINOLIO.UI.Gameplay.Gameplay.Components.SkillCursorIcon skillCursorIcon;

		public Transform deathPoint;

		/// <summary>
		/// Set in OnLoadEnd only when the battle has no NoHUD mode, so it stays null in battles
		/// without a HUD; the focus and pause handlers check for this.
		/// </summary>
		[HideInInspector]
		public HUDScreen hudScreen;

		private Vector3 inputPosition;

		/// <summary>
		/// Reads the static Battle.current on each access, so two reads inside one method can
		/// return different battles if the current one changes between them.
		/// </summary>
		private BRINOLIO.Gameplay.Battle battle
		{
			get
			{
				return BRINOLIO.Gameplay.Battle.current;
			}
		}

		/// <summary>
		/// Clears the serialized and cached references after base deinit so the window keeps
		/// nothing alive from the finished battle.
		/// </summary>
		public override void OnDeinit(System.Action callback)
		{
			base.OnDeinit(callback);
			this.hudScreen = null;
			this.layers = null;
			this.selection = null;
			this.selectionRect = null;
			this.directionVisualizerSource = null;
			this.borderVisualizerSource = null;
			this.skillCursorIcon = null;
			this.deathPoint = null;
			this.targetPreferences = null;
			this.lastSelectionRect = null;
		}

		public Transform GetTargetDeathPoint()
		{
			return this.deathPoint;
		}

		public float GetGameplayScale()
		{
			return this.gameplayScale;
		}

		/// <summary>
		/// Each mouse handler below returns early unless a battle exists, its status is Started and
		/// its input module is set; otherwise it forwards the event unchanged.
		/// </summary>
		public void OnBeginDrag(MouseInputModule.MouseEventData eventData)
		{
			if (this.battle == null || this.battle.status != BRINOLIO.Gameplay.Battle.Status.Started || this.battle.input == null)
			{
				return;
			}
			this.battle.input.OnBeginDrag(eventData);
		}

		public void OnEndDrag(MouseInputModule.MouseEventData eventData)
		{
			if (this.battle == null || this.battle.status != BRINOLIO.Gameplay.Battle.Status.Started || this.battle.input == null)
			{
				return;
			}
			this.battle.input.OnEndDrag(eventData);
		}

		public void OnDrag(MouseInputModule.MouseEventData eventData)
		{
			if (this.battle == null || this.battle.status != BRINOLIO.Gameplay.Battle.Status.Started || this.battle.input == null)
			{
				return;
			}
			this.battle.input.OnDrag(eventData);
		}

		/// <summary>
		/// Besides forwarding the position to battle input, it moves the skill cursor icon to the
		/// pointer so the icon follows the mouse.
		/// </summary>
		public void OnMove(MouseInputModule.MouseEventData eventData)
		{
			if (this.battle == null || this.battle.status != BRINOLIO.Gameplay.Battle.Status.Started || this.battle.input == null)
			{
				return;
			}
			this.battle.input.OnMove(eventData.position);
			if (this.skillCursorIcon != null)
			{
				this.skillCursorIcon.SetPosition(eventData.position);
			}
		}

		public void OnPointerClick(MouseInputModule.MouseEventData eventData)
		{
			if (this.battle == null || this.battle.status != BRINOLIO.Gameplay.Battle.Status.Started || this.battle.input == null)
			{
				return;
			}
			this.battle.input.OnPointerClick(eventData, -1f);
		}

		public void OnPointerDown(MouseInputModule.MouseEventData eventData)
		{
			if (this.battle == null || this.battle.status != BRINOLIO.Gameplay.Battle.Status.Started || this.battle.input == null)
			{
				return;
			}
			this.battle.input.OnPointerDown(eventData, -1f, true);
		}

		public void OnPointerUp(MouseInputModule.MouseEventData eventData)
		{
			if (this.battle == null || this.battle.status != BRINOLIO.Gameplay.Battle.Status.Started || this.battle.input == null)
			{
				return;
			}
			this.battle.input.OnPointerUp(eventData, -1f, true);
		}

		public void OnScroll(MouseInputModule.MouseEventData eventData)
		{
			if (this.battle == null || this.battle.status != BRINOLIO.Gameplay.Battle.Status.Started || this.battle.input == null)
			{
				return;
			}
			this.battle.input.OnScroll(eventData);
		}

		/// <summary>
		/// Fires the keyboard-action path before the joystick path, so one joystick event reaches
		/// both handlers of the input module in that order.
		/// </summary>
		public void OnJoystickKey(BRINOLIO.Gameplay.Modules.Input.JoystickEventData eventData)
		{
			if (BRINOLIO.Gameplay.Battle.current == null || BRINOLIO.Gameplay.Battle.current.status != BRINOLIO.Gameplay.Battle.Status.Started)
			{
				return;
			}
			if (this.battle.input == null)
			{
				return;
			}
			this.battle.input.OnKeyboardActionFired(eventData);
			this.battle.input.OnJoystickKey(eventData);
		}

		/// <summary>
		/// Drives the battle simulation from this component's Unity Update, so the battle ticks
		/// only while this component is active.
		/// </summary>
		public void Update()
		{
			if (this.battle != null)
			{
				this.battle.UpdateTick();
			}
		}

		/// <summary>
		/// Returns early when a current battle is not an emulator match, so focus handling applies
		/// only when no battle is running or the match runs in the emulator. On focus loss it
		/// triggers the HUD back action first and then passes the new focus state to the battle.
		/// </summary>
		public void OnApplicationFocus(bool focusStatus)
		{
			if (BRINOLIO.Gameplay.Battle.current != null && !BRINOLIO.Gameplay.Battle.current.matchingParameters.emulator)
			{
				return;
			}
			if (!focusStatus && this.battle != null && this.hudScreen != null)
			{
				this.hudScreen.OnBackAction();
			}
			this.SetFocusStateToBattle(focusStatus);
		}

		private void SetFocusStateToBattle(bool focusStatus)
		{
			if (this.battle == null)
			{
				return;
			}
			this.battle.OnFocusChanged(focusStatus);
		}

		/// <summary>
		/// Follows the same emulator-only rule as focus, but only calls the HUD back action when
		/// the app pauses; the battle is not told about pauses.
		/// </summary>
		public void OnApplicationPause(bool pauseStatus)
		{
			if (BRINOLIO.Gameplay.Battle.current != null && !BRINOLIO.Gameplay.Battle.current.matchingParameters.emulator)
			{
				return;
			}
			if (pauseStatus && this.battle != null && this.hudScreen != null)
			{
				this.hudScreen.OnBackAction();
			}
		}

		public void EnableJoystickInputPosition()
		{
			if (this.battle.input == null)
			{
				return;
			}
			this.battle.input.OnMoveWithoutScreenConversion(this.battle.input.JoystickInputPosition);
		}

		/// <summary>
		/// Reuses one spawned rectangle across calls: it is spawned only when none is held, then
		/// resized, shown, set blinking and tinted with the local player's selection color each
		/// time. The pool must exist first, which OnLoadEnd provides.
		/// </summary>
		public void ShowRect(Rect rect)
		{
			if (this.lastSelectionRect == null)
			{
				this.lastSelectionRect = this.selectionRect.Spawn();
				this.lastSelectionRect.SetTransformAs(this.selectionRect);
			}
			this.lastSelectionRect.SetRect(rect);
			this.lastSelectionRect.Show(false);
			this.lastSelectionRect.StartBlink();
			this.lastSelectionRect.SetColor(BRINOLIO.Gameplay.Battle.current.players.me.GetSelectionColor());
		}

		public void HideRect()
		{
			if (this.lastSelectionRect != null)
			{
				// The rectangle is copied to a local so the hide callback recycles the instance
				// that was hidden, even after the field is set to null below.
				SelectionComponent rect = this.lastSelectionRect;
				rect.Hide(delegate
				{
					rect.Recycle<BRINOLIO.UI.Gameplay.Selection.SelectionComponent>();
				}, false);
			}
			this.lastSelectionRect = null;
		}

		public void OnLoadBegin(BRINOLIO.Gameplay.Battle battle, System.Action callback)
		{
			callback();
		}

		/// <summary>
		/// Clearing the mouse listeners before adding them keeps a repeated load from registering
		/// each handler twice.
		/// </summary>
		public void OnLoadEnd()
		{
			this.ClearMouseEventDelegates();
			this.InitMouseEventDeledates();
			this.selectionRect.CreatePool(2, null);
			// HasNoMode(NoHUD) is true when the battle lacks the NoHUD mode; only then is the HUD
			// taken from the window, otherwise the HUD layer is switched off.
			if (this.battle.HasNoMode(BRINOLIO.Gameplay.Battle.Mode.NoHUD))
			{
				this.hudScreen = (this.GetWindow() as IGameplayScreen).GetHUD();
			}
			else
			{
				this.layers.hud.gameObject.SetActive(false);
			}
			if (this.skillCursorIcon != null)
			{
				this.skillCursorIcon.Disable();
			}
			// Point scaling is applied only when the target preferences report themselves valid;
			// each point's bubble HUD and view transform are scaled separately.
			if (this.targetPreferences.IsValid())
			{
				for (int i = 0; i < this.battle.gameplay.points.Count; i++)
				{
					Point viewController = this.battle.gameplay.points[i].viewController;
					viewController.hud.SetScale(this.bublesScale);
					viewController.rectTransform.localScale = Vector3.one * this.pointsScale;
				}
			}
		}

		/// <summary>
		/// Null checks allow this to run after OnDeinit has cleared the references; the HUD layer
		/// is reparented under this component, the rectangle pool is cleared and the mouse
		/// listeners are removed.
		/// </summary>
		public void OnUnload()
		{
			if (this.layers != null && this.layers.hud != null)
			{
				this.layers.hud.SetParent(base.transform);
			}
			if (this.selectionRect != null)
			{
				this.selectionRect.ClearPool<BRINOLIO.UI.Gameplay.Selection.SelectionComponent>();
			}
			this.ClearMouseEventDelegates();
		}

		/// <summary>
		/// Each removal builds a new delegate over the same instance method; C# delegates with the
		/// same target and method compare equal, which lets these match the delegates added in
		/// InitMouseEventDeledates.
		/// </summary>
		private void ClearMouseEventDelegates()
		{
			MouseInputModule.onDownEvent.RemoveListener(new System.Action<MouseInputModule.MouseEventData>(this.OnPointerDown));
			MouseInputModule.onClickEvent.RemoveListener(new System.Action<MouseInputModule.MouseEventData>(this.OnPointerClick));
			MouseInputModule.onUpEvent.RemoveListener(new System.Action<MouseInputModule.MouseEventData>(this.OnPointerUp));
			MouseInputModule.onMoveEvent.RemoveListener(new System.Action<MouseInputModule.MouseEventData>(this.OnMove));
			MouseInputModule.onBeginDragEvent.RemoveListener(new System.Action<MouseInputModule.MouseEventData>(this.OnBeginDrag));
			MouseInputModule.onDragEvent.RemoveListener(new System.Action<MouseInputModule.MouseEventData>(this.OnDrag));
			MouseInputModule.onEndDragEvent.RemoveListener(new System.Action<MouseInputModule.MouseEventData>(this.OnEndDrag));
			MouseInputModule.onScrollEvent.RemoveListener(new System.Action<MouseInputModule.MouseEventData>(this.OnScroll));
		}

		private void InitMouseEventDeledates()
		{
			MouseInputModule.onDownEvent.AddListener(new System.Action<MouseInputModule.MouseEventData>(this.OnPointerDown));
			MouseInputModule.onClickEvent.AddListener(new System.Action<MouseInputModule.MouseEventData>(this.OnPointerClick));
			MouseInputModule.onUpEvent.AddListener(new System.Action<MouseInputModule.MouseEventData>(this.OnPointerUp));
			MouseInputModule.onMoveEvent.AddListener(new System.Action<MouseInputModule.MouseEventData>(this.OnMove));
			MouseInputModule.onBeginDragEvent.AddListener(new System.Action<MouseInputModule.MouseEventData>(this.OnBeginDrag));
			MouseInputModule.onDragEvent.AddListener(new System.Action<MouseInputModule.MouseEventData>(this.OnDrag));
			MouseInputModule.onEndDragEvent.AddListener(new System.Action<MouseInputModule.MouseEventData>(this.OnEndDrag));
			MouseInputModule.onScrollEvent.AddListener(new System.Action<MouseInputModule.MouseEventData>(this.OnScroll));
		}

		private SelectionComponent lastSelectionRect;
	}
}
