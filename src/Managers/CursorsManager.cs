/*
 * Chooses the mouse cursor texture every frame from the battle state, the hovered UI element and
 * the pointer button. InitializeLate loads five variants of each cursor kind plus a skill cursor
 * from the database and creates a drawer object; LateUpdate then picks a variant index from the
 * battle input percent and a cursor kind from what is hovered, and hands the texture to the
 * drawer. Pointer events keep the pressed flag current, and ForceSelectable lets other code force
 * the hovered look.
 */
using System;
using System.Collections;
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using BRINOLIO.Gameplay;
using BRINOLIO.Managers.Cursors;
using BRINOLIO.Managers.Input;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.Managers
{
	public class CursorsManager : BaseManager<CursorsManager>
	{
		public CursorMode cursorMode;

		/// <summary>
		/// Each array holds five textures: index 0 is the plain cursor, and 1 to 4 are the variants
		/// LateUpdate picks for percent bands up to 0.25, 0.5, 0.75 and above.
		/// </summary>
		private readonly Texture2D[] normal = new Texture2D[5];
		private readonly Texture2D[] hovered = new Texture2D[5];
		private readonly Texture2D[] hoveredWrong = new Texture2D[5];
		private readonly Texture2D[] action = new Texture2D[5];
		private readonly Texture2D[] draggable = new Texture2D[5];
		private Texture2D skill;

		private bool pressed;
		private bool selectableForced;

		private CursorDrawer drawer;


		/// <summary>
		/// Pointer ids are ignored: any pointer down sets pressed and any pointer up clears it.
		/// </summary>
		public void OnEnable()
		{
			WindowSystemInput.onPointerDown.AddListener( OnPointerDown );
			WindowSystemInput.onPointerUp.AddListener( OnPointerUp );
		}

		public void OnDisable()
		{
			WindowSystemInput.onPointerDown.RemoveListener( OnPointerDown );
			WindowSystemInput.onPointerUp.RemoveListener( OnPointerUp );
		}

		public override IEnumerator InitializeLate( Action callback )
		{
			normal[0] = DatabaseManager.GetSource( (DatabaseMap db) => db.cursorNormal );
			normal[1] = DatabaseManager.GetSource( (DatabaseMap db) => db.cursorNormal25 );
			normal[2] = DatabaseManager.GetSource( (DatabaseMap db) => db.cursorNormal50 );
			normal[3] = DatabaseManager.GetSource( (DatabaseMap db) => db.cursorNormal75 );
			normal[4] = DatabaseManager.GetSource( (DatabaseMap db) => db.cursorNormal100 );

			hovered[0] = DatabaseManager.GetSource( (DatabaseMap db) => db.cursorHovered );
			hovered[1] = DatabaseManager.GetSource( (DatabaseMap db) => db.cursorHovered25 );
			hovered[2] = DatabaseManager.GetSource( (DatabaseMap db) => db.cursorHovered50 );
			hovered[3] = DatabaseManager.GetSource( (DatabaseMap db) => db.cursorHovered75 );
			hovered[4] = DatabaseManager.GetSource( (DatabaseMap db) => db.cursorHovered100 );

			hoveredWrong[0] = DatabaseManager.GetSource( (DatabaseMap db) => db.cursorHoveredWrong );
			hoveredWrong[1] = DatabaseManager.GetSource( (DatabaseMap db) => db.cursorHoveredWrong25 );
			hoveredWrong[2] = DatabaseManager.GetSource( (DatabaseMap db) => db.cursorHoveredWrong50 );
			hoveredWrong[3] = DatabaseManager.GetSource( (DatabaseMap db) => db.cursorHoveredWrong75 );
			hoveredWrong[4] = DatabaseManager.GetSource( (DatabaseMap db) => db.cursorHoveredWrong100 );

			action[0] = DatabaseManager.GetSource( (DatabaseMap db) => db.cursorAction );
			action[1] = DatabaseManager.GetSource( (DatabaseMap db) => db.cursorAction25 );
			action[2] = DatabaseManager.GetSource( (DatabaseMap db) => db.cursorAction50 );
			action[3] = DatabaseManager.GetSource( (DatabaseMap db) => db.cursorAction75 );
			action[4] = DatabaseManager.GetSource( (DatabaseMap db) => db.cursorAction100 );

			draggable[0] = DatabaseManager.GetSource( (DatabaseMap db) => db.cursorDraggable );
			draggable[1] = DatabaseManager.GetSource( (DatabaseMap db) => db.cursorDraggable25 );
			draggable[2] = DatabaseManager.GetSource( (DatabaseMap db) => db.cursorDraggable50 );
			draggable[3] = DatabaseManager.GetSource( (DatabaseMap db) => db.cursorDraggable75 );
			draggable[4] = DatabaseManager.GetSource( (DatabaseMap db) => db.cursorDraggable100 );

			skill = DatabaseManager.GetSource( (DatabaseMap db) => db.cursorSkill );

			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = false;

			pressed = false;

			Cursor.visible = true;

			cursorMode = CursorMode.Auto;

			// The camera renders no layers, receives no events and clears only depth, so the
			// object mainly serves to carry the CursorDrawer component.
			var go = new GameObject( "CursorDrawer", typeof( Camera ), typeof( GUILayer ), typeof( CursorDrawer ) );
			var cam = go.GetComponent<Camera>();
			cam.depth = 100000;
			cam.cullingMask = 0;
			cam.eventMask = 0;
			cam.orthographic = true;
			cam.clearFlags = CameraClearFlags.Depth;
			drawer = go.GetComponent<CursorDrawer>();

			return base.InitializeLate( callback );
		}

		private void OnPointerDown( int id )
		{
			pressed = true;
		}

		private void OnPointerUp( int id )
		{
			pressed = false;
		}

		public static void ShowIcon( Sprite icon, Vector2 offset )
		{
		}

		public static void ShowIcon( Texture2D icon, Vector2 offset )
		{
		}

		public static void HideIcon()
		{
		}

		/// <summary>
		/// Does nothing until InitializeLate has created the drawer.
		/// </summary>
		public void LateUpdate()
		{
			if ( drawer == null )
				return;
			// Index 0 stays in effect outside a started, non-replay battle.
			var i = 0;
			// Cursor percent

			if ( Battle.current != null && Battle.current.HasMode( Battle.Mode.Replay ) == false && Battle.current.status == Battle.Status.Started )
			{
				if ( Battle.current.ContainsFlag( BattleFlags.NoPercentChooser ) )
				{
					i = 0;
				}
				else if ( Battle.current.GetRoot().skillCursorIcon.isActive )
				{
					// An active skill icon overrides every other cursor, and the early return
					// skips the hover checks below.
					drawer.SetCursor( skill, Vector2.zero, cursorMode );
					return;
				}
				else
				{
					// Example: a percent of 0.6 fails the 0.25 and 0.5 tests and passes 0.75,
					// giving index 3; values at or below 0 still give index 1.
					var f = Battle.current.input.GetPercent();
					if ( f <= 0.25f )
					{
						i = 1;
					}
					else if ( f <= 0.5f )
					{
						i = 2;
					}
					else if ( f <= 0.75f )
					{
						i = 3;
					}
					else
					{
						i = 4;
					}
				}
			}


			// Interactable:

			var hasOffUITest = false;
			var selectable = false;
			if ( Manager.IsHovered() )
			{
				// A hovered interactable component takes priority; only when there is none is a
				// selectable element checked, and its interactable flag decides between the
				// hovered and wrong cursors.
				IInteractableComponent interactable = Manager.GetHoveredInteractable();
				if ( interactable == null )
				{
					var selectableElement = Manager.GetHoveredSelectable();
					if ( selectableElement != null )
					{
						hasOffUITest = selectableElement.interactable;
						selectable = selectableElement != null;
					}
				}
				else
				{
					// An inactive interactable that asks for the default hover cursor still counts as usable.
					hasOffUITest = interactable.IsInteractable() || interactable.IsHoverCursorDefaultOnInactive() == true;
					selectable = true;
				}
			}

			// Forced selection shows the hovered cursor, or action while pressed, even when
			// nothing is hovered; a hovered element that is not usable shows the hoveredWrong
			// variant.
			if ( selectableForced || selectable )
			{
				if ( selectableForced || hasOffUITest )
				{
					drawer.SetCursor( pressed == false ? hovered[i] : action[i], Vector2.zero, cursorMode );
				}
				else
				{
					drawer.SetCursor( hoveredWrong[i], Vector2.zero, cursorMode );
				}
			}
			else
			{
				// Moving decoration: 
				IDraggable draggable = null;
				// Draggable objects are checked only when nothing selectable is hovered, so a
				// selectable element wins over a draggable one.
				if ( Manager.IsHovered() )
				{
					draggable = Manager.GetHoveredDraggable();
				}

				if ( draggable != null && draggable.IsDraggable() )
				{
					drawer.SetCursor( this.draggable[i], Vector2.zero, cursorMode );
				}
				else
				{
					// Default
					drawer.SetCursor( normal[i], Vector2.zero, cursorMode );
				}
			}
		}

		/// <summary>
		/// Stays in effect until called again with false.
		/// </summary>
		public static void ForceSelectable( bool state )
		{
			instance.ForceSelectable_INTERNAL( state );
		}

		private void ForceSelectable_INTERNAL( bool state )
		{
			selectableForced = state;
		}
	}
}
