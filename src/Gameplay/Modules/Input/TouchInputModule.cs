/*
 * Feeds device touches into the battle's input handler. ProcessInput walks Unity's touch list and
 * routes each finger's Began, Moved and Ended or Canceled phase to OnTouchDown, OnTouchDrag and
 * OnTouchUp. Fingers with an id of MAX_FINGERS_COUNT or more are skipped, matching the per-finger
 * arrays on the receiving side. A mouse-and-keyboard path makes the same calls with fixed finger
 * ids.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using BRINOLIO.Gameplay.Modules.Gameplay;

namespace BRINOLIO.Gameplay.Modules.Input {
	public class TouchInputModule : AdvancedWindowSystemInputModule {

		/// <summary>
		/// Finger ids 0 to 2 are handled, and the touch handler sizes its per-finger arrays from
		/// this value.
		/// </summary>
		public const int MAX_FINGERS_COUNT = 3;

		private bool isMouseDown;
		private Vector3 mouseDownPosition;

		public TouchInputModule() {
		}

		public override bool IsModuleSupported() {
			return false;
		}
		
		/// <summary>
		/// Left empty; all touch work happens in ProcessInput.
		/// </summary>
		public override void Process() {
		}

		public override void ProcessInput() {
			ProcessTouch();
		}

		private void ProcessTouch() {

			Battle battle = Battle.current;
			if( battle == null || battle.input == null) 
				return;

			for( int i = 0; i < UnityEngine.Input.touchCount; i++) {


				Touch touch = UnityEngine.Input.GetTouch( i);


				int fingerId = touch.fingerId;
				if( fingerId >= TouchInputModule.MAX_FINGERS_COUNT)
					continue;
				
				// Stationary touches send nothing, so a held, unmoving finger produces no drag
				// events.
				if( touch.phase == TouchPhase.Began) {
					battle.input.OnTouchDown( touch.position, fingerId);
	 			} else if( touch.phase == TouchPhase.Stationary) {
				} else if( touch.phase == TouchPhase.Moved) {
					battle.input.OnTouchDrag( touch.position, fingerId);
				} else if( touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
					battle.input.OnTouchUp( touch.position, fingerId);
				}
			}
		}

		/// <summary>
		/// Emulates touches. Mouse button 0 or the left bracket key is finger 0, button 1 or the
		/// right bracket key is finger 1, and button 2 is finger 2. Backspace presses and Backslash
		/// releases all three at once, which can drive the all-finger multi-select tap.
		/// </summary>
		private void OnTouchEmulator() {
			Battle battle = Battle.current;
			if(battle == null || battle.input == null) 
				return;

			Vector3 currentPosition = UnityEngine.Input.mousePosition;

			if( UnityEngine.Input.GetMouseButtonDown( 0) || UnityEngine.Input.GetKeyDown(KeyCode.LeftBracket)) {
				isMouseDown = true;
				mouseDownPosition = currentPosition;
				battle.input.OnTouchDown( currentPosition, 0);
			}
			else if( UnityEngine.Input.GetMouseButtonUp( 0) || UnityEngine.Input.GetKeyUp(KeyCode.LeftBracket)) {
				isMouseDown = false;
				battle.input.OnTouchUp( currentPosition, 0);
			}
			else if( UnityEngine.Input.GetMouseButtonDown( 1) || UnityEngine.Input.GetKeyDown(KeyCode.RightBracket)) {
				battle.input.OnTouchDown( currentPosition, 1);
			}
			else if( UnityEngine.Input.GetMouseButtonUp( 1) || UnityEngine.Input.GetKeyUp(KeyCode.RightBracket)) {
				battle.input.OnTouchUp( currentPosition, 1);
			}
			else if( UnityEngine.Input.GetMouseButtonDown( 2)) {
				battle.input.OnTouchDown( currentPosition, 2);
			}
			else {
				// three-finger touch emulator
				if(UnityEngine.Input.GetKeyDown(KeyCode.Backspace)) {
					battle.input.OnTouchDown( currentPosition, 0);
					battle.input.OnTouchDown( currentPosition, 1);
					battle.input.OnTouchDown( currentPosition, 2);
				}
				if(UnityEngine.Input.GetKeyDown(KeyCode.Backslash)) {
					battle.input.OnTouchUp( currentPosition, 0);
					battle.input.OnTouchUp( currentPosition, 1);
					battle.input.OnTouchUp( currentPosition, 2);
				}
				if( UnityEngine.Input.GetMouseButtonUp( 2)) {
					battle.input.OnTouchUp( currentPosition, 2);
					return;
				}

				// While a bracket key is held, the button-0 polling below is skipped so it cannot
				// release the emulated finger 0.
				if( UnityEngine.Input.GetKey(KeyCode.LeftBracket) || UnityEngine.Input.GetKey(KeyCode.RightBracket)) return;
				
				bool mouseDown = UnityEngine.Input.GetMouseButton( 0);

				// Polling catches button-0 changes that the down and up checks above missed and
				// keeps isMouseDown in step.
				if( mouseDown != isMouseDown) {
					if( mouseDown) {
						mouseDownPosition = currentPosition;
						battle.input.OnTouchDown( currentPosition, 0);
					}
					else {
						battle.input.OnTouchUp( currentPosition, 0);
					}
				}
				else if( mouseDown) {
					float sqrMagnitude = (currentPosition - mouseDownPosition).sqrMagnitude;
					// Drags start once the cursor is at least the square root of 10, about 3.2
					// pixels, from where it went down.
					if( sqrMagnitude >= 10f) {
						battle.input.OnTouchDrag( currentPosition, 0);
					}
				}

				isMouseDown = mouseDown;
			}


		}

	}

}
