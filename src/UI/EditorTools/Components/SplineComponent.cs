/*
 * Editor panel for reshaping one route spline of a battle map. Once Init has bound it to a battle,
 * showing it takes over the battle's drag input, so that dragging between two gameplay points
 * opens the route that joins them via SetSpline. DrawComponents then spawns one draggable handle
 * per spline node and, for selected interior nodes, eight sub-handles that edit per-lane width
 * offsets. Most edits change the spline's parallel arrays (points, offsets, zoneFlags,
 * slowdownCoefficients), then call Save and Setup and redraw. BuildPathForSpline bends routes
 * around point ellipses through FindBypassNode and InsertBorderNodes, and drag edits record undo
 * and redo steps in EditorRollback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Modules;
using UnityEngine.UI.Windows;
using BRINOLIO.MapEditor;
using Ellipse = BRINOLIO.Math.Ellipse;
using Line2D = BRINOLIO.Math.Line2D;

namespace BRINOLIO.UI.EditorTools.Components
{
	using Input = UnityEngine.Input;
	using Gameplay = BRINOLIO.Gameplay;
	/// <summary>
	/// Handle positions are in this window's space. Node handles carry lastOffset on top of the
	/// node position, while the node transforms themselves keep the unshifted position.
	/// </summary>
	public class SplineComponent : WindowComponent
	{		
		/// <summary>
		/// Parent for every spawned handle: node handles, sub-handles and buffer previews.
		/// </summary>
		public UnityEngine.Transform container;
		
		/// <summary>
		/// Prototypes that are spawned, positioned with SetTransformAs, and later recycled: one per
		/// spline node, and one per sub-spline lane of a selected node.
		/// </summary>
		public ControlPointComponent splinePointSource;
		public ControlPointComponent splinePointSubSource;
		
		/// <summary>
		/// One handle per spline node in node order. DrawComponents sets each handle's index to its
		/// list position, so the two can be used interchangeably.
		/// </summary>
		public List<ControlPointComponent> currentSplinePoints = new List<ControlPointComponent>();
		/// <summary>
		/// Sub-handles for selected interior nodes: eight per node, in selection order, then in
		/// lane order 0 to 7.
		/// </summary>
		public List<ControlPointComponent> currentSplinePointSub = new List<ControlPointComponent>();
		/// <summary>
		/// Positions in currentSplinePoints, kept in click order. HideComponents does not clear
		/// this list, so a selection survives a redraw by index until ResetSelectedPoints runs.
		/// </summary>
		readonly List<int> selectedIndexes = new List<int>();

		/// <summary>
		/// Enabled states of these buttons follow the selection: HideComponents disables them, and
		/// the node click callback and DrawComponents enable them again.
		/// </summary>
		public ButtonComponent addAfter;
		public ButtonComponent addBefore;
		public ButtonComponent removeCurrent;
		public ButtonComponent resetOffsets;
		public ButtonComponent copy;
		public ButtonComponent paste;
		public ButtonComponent setupAsPoint;
		public ButtonComponent buildPath;
		public ButtonComponent buildPaths;
		public ButtonComponent reverse;
		public ButtonComponent copyRoute;
		public ButtonComponent pasteRoute;
		public ButtonComponent reverseRoute;
		public ButtonComponent switchDrawStep;
		public ButtonComponent toggleDoneRoute;
		public ButtonComponent selectNextNotDone;
		public ButtonComponent calcTowersCoverage;
		public TextComponent pathInfo;

		/// <summary>
		/// Visualizer of the route being edited. It is null before the first SetSpline and after
		/// hiding, and most operations dereference it without checking.
		/// </summary>
		SplineVisualizer spline;

		Gameplay.Battle battle;
		Gameplay.Modules.MultiscreenModule multiscreenModule;

		/// <summary>
		/// Multiscreen offset converted into this window's space and added to every handle
		/// position. OnOffsetChanged shifts the handles by the change and then stores the new
		/// value.
		/// </summary>
		private Vector3 lastOffset;

		/// <summary>
		/// Here it only picks the switchDrawStep label. OnShowBegin flips it, so its value
		/// alternates from one show to the next.
		/// </summary>
		public bool switchDrawStepFlag;

		/// <summary>
		/// Ten numbered copy slots, indexed by the digit held during Copy or Paste. Slot 0 is used
		/// when no digit 1 to 9 is held. OnHideBegin empties every slot.
		/// </summary>
		private readonly CopyBuffer[] copyBuffers = new CopyBuffer[10];
		/// <summary>
		/// Slot whose preview is currently drawn, or -1 for none. ShowBuffer rebuilds the preview
		/// only when this changes.
		/// </summary>
		private int currentShowingBufferIndex = -1;
		private readonly List<ControlPointComponent> bufferPoints = new List<ControlPointComponent>();

		/// <summary>
		/// Set by CopyRoute. The spline object itself is kept, and its arrays are copied only when
		/// PasteRoute runs, so the paste reflects the source as it is at that moment.
		/// </summary>
		private bool bufferRoute = false;
		private Gameplay.Modules.Routes.Spline bufferRouteSpline = null;

		/// <summary>
		/// Must run before the panel is shown. Every other method reads battle, and OnOffsetChanged
		/// keeps handles aligned from this point on.
		/// </summary>
		public void Init(Gameplay.Battle battle)
		{
			this.battle = battle;
			this.multiscreenModule = this.battle.GetModule<Gameplay.Modules.MultiscreenModule>();
			this.multiscreenModule.onOffsetChanged.AddListener(this.OnOffsetChanged);
		}
		
		/// <summary>
		/// Removing every listener on the battle's drag and point-up events disconnects their
		/// previous handlers while the editor is open. Drag end and multi-drag end are then routed
		/// to route selection.
		/// </summary>
		public override void OnShowBegin()
		{
			base.OnShowBegin();
			
			this.battle.input.onDrag.RemoveAllListeners();
			this.battle.input.onDragToPoint.RemoveAllListeners();
			this.battle.input.onDragEnd.RemoveAllListeners();
			this.battle.input.onDragEnd.AddListener(this.OnPointsSelected);
			this.battle.input.onMultiDragEnd.RemoveAllListeners();
			this.battle.input.onMultiDragEnd.AddListener(this.OnPointsSelected);
			this.battle.input.onPointUp.RemoveAllListeners();
			
			// HideComponents disables calcTowersCoverage along with the rest, so the two buttons
			// below are re-enabled only after it runs.
			this.HideComponents();
			this.ToggleSwitchDrawStep();
			this.SetupHotKeyListener();

			this.calcTowersCoverage.SetEnabled();
			this.buildPaths.SetEnabled();
		}

		/// <summary>
		/// A point's info that is not a PointInfo becomes null through the cast, and the final
		/// overload then returns without change.
		/// </summary>
		public void OnPointsSelected(Gameplay.Scene.Point p1, Gameplay.Scene.Point p2, bool hideArrow = true, bool showArrowAnimation = false)
		{
			if (p1 == null || p2 == null) return;
			
			this.OnPointsSelected(p1.info as Gameplay.Modules.Gameplay.PointInfo, p2.info as Gameplay.Modules.Gameplay.PointInfo, hideArrow);
		}

		/// <summary>
		/// Only the first point of a multi-point drag is used as the route start.
		/// </summary>
		public void OnPointsSelected(IEnumerable<Gameplay.Scene.Point> points, Gameplay.Scene.Point p2, bool hideArrow = true, bool showArrowAnimation = false)
		{
			if (points == null || p2 == null) return;

			var p1 = points.FirstOrDefault();
			if (p1 == null) return;

			this.OnPointsSelected(p1.info as Gameplay.Modules.Gameplay.PointInfo, p2.info as Gameplay.Modules.Gameplay.PointInfo, hideArrow);
		}

		/// <summary>
		/// The two points are looked up as a route's end points. If no route joins them, or both
		/// are the same point, the current spline stays selected.
		/// </summary>
		public void OnPointsSelected(Gameplay.Modules.Gameplay.PointInfo p1, Gameplay.Modules.Gameplay.PointInfo p2, bool hideArrow = true)
		{
			if (p1 == null || p2 == null || p1 == p2) return;

			bool direction = false;
			Gameplay.Modules.Routes.Module.Route route = this.battle.routes.Find(p1, p2, out direction);
			if (route != null)
			{
				var spline = this.battle.editor.GetSplineVisualizer(route.spline);
				this.SetSpline(spline);
			}
		}
		
		/// <summary>
		/// Buffers are emptied and the spline is dropped so that nothing from this session carries
		/// into the next show. The handles are then recycled and the hotkeys removed.
		/// </summary>
		public override void OnHideBegin()
		{
			base.OnHideBegin();

			for (var i = 0; i < this.copyBuffers.Count(); i++)
			{
				this.copyBuffers[i] = null;
			}

			this.battle.input.RefreshEvents();

			this.spline = null;

			this.ResetSelectedPoints();
			this.HideComponents();

			this.DestroyHotKeyListener();
		}

		/// <summary>
		/// The previous visualizer is deactivated so only the edited route is visible. The argument
		/// must be non-null, since it is dereferenced right away.
		/// </summary>
		public void SetSpline(SplineVisualizer spline)
		{
			if (this.spline != null)
			{
				this.spline.gameObject.SetActive(false);
			}

			this.spline = spline;
			this.spline.gameObject.SetActive(true);
			
			// Selection indexes belong to the old handles, so they are reset before DrawComponents
			// rebuilds the list for the new spline.
			this.ResetSelectedPoints();
			this.DrawComponents();
			
			this.copyRoute.SetEnabledState(this.spline != null);
			this.pasteRoute.SetEnabledState(this.bufferRoute && this.spline != null);
			this.switchDrawStep.SetEnabled();

			this.battle.editor.currentRouteId = spline.spline.id;
		}
		
		/// <summary>
		/// Recycles every node handle and sub-handle, then disables the node-level buttons.
		/// EditorRollback is also reset, since its stored delegates capture the handles recycled
		/// here. Because DrawComponents starts with this call, every redraw empties the undo
		/// history.
		/// </summary>
		public void HideComponents()
		{
			foreach (var item in this.currentSplinePoints)
			{
				this.UnregisterSubComponent(item);
				item.Recycle();
			}
			this.currentSplinePoints.Clear();
			this.OnDeselectPoint();
			
			this.addAfter.SetDisabled();
			this.addBefore.SetDisabled();
			this.removeCurrent.SetDisabled();
			this.resetOffsets.SetDisabled();
			this.setupAsPoint.SetDisabled();
			this.buildPath.SetDisabled();
			this.reverse.SetDisabled();
			this.copy.SetDisabled();
			this.paste.SetDisabled();
			EditorRollback.Reset();
			this.copyRoute.SetDisabled();
			this.pasteRoute.SetDisabled();
			this.reverseRoute.SetDisabled();
			this.toggleDoneRoute.SetDisabled();
			this.selectNextNotDone.SetDisabled();
			this.switchDrawStep.SetDisabled();
			this.calcTowersCoverage.SetDisabled();

			this.pathInfo.Hide();
		}

		/// <summary>
		/// Selected handles are shown disabled. This re-enables them before the selection is
		/// cleared, and so depends on the indexes still being valid in currentSplinePoints.
		/// </summary>
		private void ResetSelectedPoints()
		{
			foreach (int selectedIndex in this.selectedIndexes)
			{
				this.currentSplinePoints[selectedIndex].SetEnabled();
			}

			this.selectedIndexes.Clear();
		}

		public void ScanZones()
		{
			
		}

		public void ScanMap()
		{
			
		}
		
		/// <summary>
		/// Rebuilds all node handles from the current spline. With 4 nodes the indices are 0 to 3:
		/// only 1 and 2 are editable, and 0 and 3 are drawn red.
		/// </summary>
		public void DrawComponents()
		{
			this.HideComponents();

			if (this.spline == null) return;
			var points = this.spline.list;
			var splineInfo = this.spline.GetRouteInfo();
			var index = 0;

			// Converted once per redraw and stored, so that OnOffsetChanged can later shift the
			// handles by the difference.
			var offset = this.multiscreenModule.GetOffset3D();
			this.lastOffset = WindowSystem.ConvertPoint(offset, this.battle.GetRoot().GetWindow(), this.GetWindow());
			
			for (int i = 0; i < points.Count; ++i)
			{
				var point = points[i];

				var controlInstance = this.splinePointSource.Spawn();
				controlInstance.SetParent(this.container);
				controlInstance.SetTransformAs(this.splinePointSource);
				this.RegisterSubComponent(controlInstance);
				controlInstance.editable = (index >= 1 && index < points.Count - 1);
				controlInstance.index = index;
				controlInstance.point = point;
				var val = point.transform.localPosition;
				// The first and last nodes are snapped to the route's from and to gameplay points,
				// so the ends follow those points even if the stored node has drifted.
				if (!controlInstance.editable)
				{
					if (index == 0)
					{
						var p1 = this.battle.gameplay.GetPoint(splineInfo.pointFromId).transform.localPosition;
						if (p1 != val)
						{
							val = p1;
						}
					}
					if (index == points.Count - 1)
					{
						var p2 = this.battle.gameplay.GetPoint(splineInfo.pointToId).transform.localPosition;
						if (p2 != val)
						{
							val = p2;
						}
					}
				}
				// Depth is zeroed before the window conversion so handles lie flat in the UI
				// plane.
				val.z = 0f;
				var localPosition = WindowSystem.ConvertPoint(val, this.battle.GetRoot().GetWindow(), this.GetWindow());
				// The handle gets the multiscreen shift, while the node transform is written back
				// without it. OnOffsetChanged therefore moves only the handles.
				var controlLocalPosition = localPosition + this.lastOffset;
				controlInstance.transform.localPosition = controlLocalPosition;
				controlInstance.point.transform.localPosition = localPosition;

				if (controlInstance.editable == false)
				{
					controlInstance.SetColor(Color.red);
				}
				controlInstance.SetText(index.ToString());
				// Click handler. The clicked handle's position is found by searching the list, and
				// end nodes are ignored. Without Shift the click replaces the selection, with
				// Shift it extends it, and a repeated index is not added twice. Sub-handles are
				// rebuilt for the new selection.
				controlInstance.SetCallback(new Action<ButtonComponent>(_ =>
				{
					int clickedIndex = Array.IndexOf(this.currentSplinePoints.ToArray(), _);

					if (currentSplinePoints[clickedIndex].editable == false) return;

					bool shiftPressed = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);

					if (shiftPressed == false)
					{
						this.ResetSelectedPoints();
					}
					this.OnDeselectPoint();

					if (!this.selectedIndexes.Contains(clickedIndex))
					{
						this.selectedIndexes.Add(clickedIndex);
					}
					this.OnSelectPoint();

					// The selected handle is disabled as a visual mark. ResetSelectedPoints
					// enables it again.
					currentSplinePoints[clickedIndex].SetDisabled();

					var pointedEditable = selectedIndexes.Any(x => x >= 1 && x < currentSplinePoints.Count - 1) == true;


					this.copy.SetEnabledState(pointedEditable == true);
					this.paste.SetEnabledState(copyBuffers.Any() && pointedEditable == true);
					// addAfter needs exactly one selected index in 0 to Count-2, and addBefore
					// exactly one index of 1 or more. Example: with 4 nodes and {1,2} selected,
					// both counts are 2, so both buttons are disabled.
					this.addAfter.SetEnabledState(this.selectedIndexes.Count(x => x >= 0 && x < currentSplinePoints.Count - 1) == 1);
					this.addBefore.SetEnabledState(this.selectedIndexes.Count(x => x >= 1) == 1);
					this.removeCurrent.SetEnabledState(pointedEditable == true);
					this.resetOffsets.SetEnabledState(pointedEditable);
					this.setupAsPoint.SetEnabledState(pointedEditable);
					this.reverse.SetEnabledState(selectedIndexes.Any() == true);
					this.switchDrawStep.SetEnabled();
					this.buildPath.SetEnabled();
				}));
				// These variables are declared inside the loop, so each handle's closures have
				// their own accumulated drag and replay flag.
				var currentDelta = Vector2.zero;
				var rollback = false;
				// At drag end the accumulated movement is recorded as one undo step. Undo replays
				// onDrag with the negated delta and redo with the delta. The rollback flag keeps
				// those replays from being added to currentDelta again.
				controlInstance.onEndDrag = new Action<ControlPointComponent, int>((item, pointerId) =>
				{
					var delta = new Vector2(currentDelta.x, currentDelta.y);
					currentDelta = Vector2.zero;

					EditorRollback.Register(delegate
					{
						if (controlInstance.onDrag != null)
						{
							rollback = true;
							controlInstance.onDrag.Invoke(controlInstance, -delta, pointerId);
							rollback = false;
						}

						return delegate
						{
							if (controlInstance.onDrag != null)
							{
								rollback = true;
								controlInstance.onDrag.Invoke(controlInstance, delta, pointerId);
								rollback = false;
							}
						};
					});
				});

				// While any node is selected, dragging any handle moves every selected handle and
				// its node transform by the same delta, even if the dragged handle is not
				// selected. Otherwise only the dragged handle moves. A missing point reference is
				// reloaded from spline.list by the handle's index.
				controlInstance.onDrag = new Action<ControlPointComponent, Vector2, int>((item, delta, pointerId) =>
				{
					if (rollback == false) currentDelta += delta;
					if (selectedIndexes.Any() == true)
					{
						foreach (var selectedIndex in selectedIndexes)
						{
							var splineItem = currentSplinePoints[selectedIndex];
							if (splineItem.point == null)
								splineItem.point = spline.list[splineItem.index];

							var cp = (splineItem.transform as RectTransform);
							cp.anchoredPosition = cp.anchoredPosition + delta;
							var sp = (splineItem.point.transform as RectTransform);
							sp.anchoredPosition = sp.anchoredPosition + delta;
						}
					} else
					{
						if (item.point == null)
							item.point = spline.list[item.index];

						var cp = (item.transform as RectTransform);
						cp.anchoredPosition = cp.anchoredPosition + delta;
						var sp = (item.point.transform as RectTransform);
						sp.anchoredPosition = sp.anchoredPosition + delta;
					}
					// Sub-handles are placed from the sub-splines, so they are rebuilt after the
					// move.
					this.OnDeselectPoint();
					this.OnSelectPoint();
					this.UpdatePathInfo();
				});
				
				this.currentSplinePoints.Add(controlInstance);
				index++;
			}

			// Route-level buttons depend only on whether a spline is loaded. The done toggle reads
			// "SET DONE" in green while the route is not done, and "SET NOT DONE" in red once it
			// is.
			this.copyRoute.SetEnabledState(this.spline != null);
			this.pasteRoute.SetEnabledState(this.bufferRoute && this.spline != null);
			this.reverseRoute.SetEnabledState(this.spline != null);
			this.toggleDoneRoute.SetEnabledState(this.spline != null);
			if (this.spline != null)
			{
				this.toggleDoneRoute.SetText(! this.spline.GetRouteInfo().isDone ? "SET DONE" : "SET NOT DONE");
				this.toggleDoneRoute.SetColor(! this.spline.GetRouteInfo().isDone ? Color.green : Color.red);
			}
			this.selectNextNotDone.SetEnabledState(this.spline != null);
			this.calcTowersCoverage.SetEnabled();
			this.pathInfo.ShowHide(this.spline != null);
			this.UpdatePathInfo();
		}

		private void UpdatePathInfo()
		{
			if (this.spline != null)
			{
				this.pathInfo.SetText("Path Length: " + this.spline.spline.length);
			}
		}

		/// <summary>
		/// Removes only the sub-handles. The node selection and the disabled marks on selected
		/// handles stay as they are.
		/// </summary>
		void OnDeselectPoint()
		{
			foreach (var controlPointComponent in this.currentSplinePointSub)
			{
				this.UnregisterSubComponent(controlPointComponent);
				controlPointComponent.Recycle();
			}
			this.currentSplinePointSub.Clear();
		}

		/// <summary>
		/// For each selected interior node, spawns one sub-handle per lane at that lane's
		/// sub-spline point plus lastOffset. Eight lanes are assumed, and each sub-handle's index
		/// is its lane number. End indexes are skipped.
		/// </summary>
		void OnSelectPoint()
		{
			// Lower bound for a lane offset. A drag that would push an offset below -130 is
			// clamped to -130.
			var minWidth = -130f;
			foreach (var selectedIndex in this.selectedIndexes)
			{
				if(selectedIndex < 1 || selectedIndex >= currentSplinePoints.Count - 1) continue;

				for (int j = 0; j < 8; j++)
				{
					var itemIndex = j;
					// Lane j's point at the selected node. subSplines must hold at least eight
					// lanes, each with a point for every node.
					var controlPoint = spline.spline.subSplines[itemIndex].points[selectedIndex];

					var controlInstance = splinePointSubSource.Spawn();
					controlInstance.SetParent(container);
					controlInstance.SetTransformAs(splinePointSubSource);
					controlInstance.index = j;
					controlInstance.editable = true;
					var lp = new Vector3(controlPoint.x, controlPoint.y, 0f);
					controlInstance.transform.localPosition = lp + lastOffset;

					var capturedIndex = selectedIndex;
					
					var currentDelta = Vector2.zero;
					var rollback = false;
					controlInstance.onEndDrag = new Action<ControlPointComponent, int>((item, pointerId) =>
					{
						var delta = new Vector2(currentDelta.x, currentDelta.y);
						currentDelta = Vector2.zero;

						EditorRollback.Register(delegate
						{
							if (controlInstance.onDrag != null)
							{
								rollback = true;
								controlInstance.onDrag.Invoke(controlInstance, -delta, pointerId);
								rollback = false;
							}

							return delegate
							{
								if (controlInstance.onDrag != null)
								{
									rollback = true;
									controlInstance.onDrag.Invoke(controlInstance, delta, pointerId);
									rollback = false;
								}
							};
						});
					});
					// A drag becomes the change in distance from the node handle. Example: a
					// handle 50 units from the node, dragged out to 60, adds 10 to that lane's
					// offset; dragged in to 40, it subtracts 10. After Save and Setup the handle
					// snaps to the rebuilt sub-spline point.
					controlInstance.onDrag = new Action<ControlPointComponent, Vector2, int>((item, delta, pointerId) =>
					{
						if (rollback == false) currentDelta += delta;

						int index = Array.IndexOf(currentSplinePointSub.ToArray(), item);
						var controlLocalPosition = item.transform.localPosition + new Vector3(delta.x, delta.y, 0);
						float distanceNew = (controlLocalPosition - currentSplinePoints[capturedIndex].transform.localPosition).magnitude;
						var controlLocalPositionOld = item.transform.localPosition;
						float distanceOld = (controlLocalPositionOld - currentSplinePoints[capturedIndex].transform.localPosition).magnitude;
						
						var distance = 0f;
						distance = distanceNew - distanceOld;
						
						spline.spline.offsets[capturedIndex].offsets[item.index] += distance;
						if (spline.spline.offsets[capturedIndex].offsets[item.index] < minWidth)
						{
							spline.spline.offsets[capturedIndex].offsets[item.index] = minWidth;
						}
						spline.Save();

						spline.Setup();
						var newLocalPosition = spline.spline.subSplines[item.index].points[capturedIndex];
						var newLocalPosition3D = new Vector3(newLocalPosition.x, newLocalPosition.y, 0f);
						var offset = battle.multiscreen.GetOffset3D();
						item.transform.localPosition = newLocalPosition3D + offset;

						// With pointer id -1 (the left mouse button in Unity), the same delta is
						// passed to the sub-handle two places further on. This chains until
						// position 6, so dragging lane 0 also moves 2, 4 and 6, and lane 1 also
						// moves 3, 5 and 7. Positions count across the whole list, so this matches
						// lanes only for the first selected node.
						if (pointerId == -1 && index < 6)
						{
							var next = currentSplinePointSub[index + 2];
							next.onDrag(next, delta, pointerId);
						}
						this.UpdatePathInfo();
					});
					
					currentSplinePointSub.Add(controlInstance);
				}
			}
		}

		public void ToggleSwitchDrawStep()
		{
			switchDrawStepFlag = !switchDrawStepFlag;
			switchDrawStep.SetText(switchDrawStepFlag ? "SET HIGH QUALITY" : "SET LOW QUALITY");
		}

		/// <summary>
		/// Flips the route's done flag, persists it, and redraws so the toggle's label and colour
		/// update.
		/// </summary>
		public void ToggleDone()
		{
			if (this.spline != null)
			{
				var splinePath = this.spline.spline;
				if (splinePath != null)
				{
					this.spline.GetRouteInfo().isDone = ! this.spline.GetRouteInfo().isDone;
					spline.Save();
					spline.Setup();
					this.DrawComponents();
				}
			}
		}

		/// <summary>
		/// Searches the map's route list forward from the current route and wraps at the end. If
		/// the current route is not found, the search starts after index 0. Example: with 5 routes,
		/// current 3, routes 4 and 0 done, route 1 is chosen. After Count steps the loop stops, and
		/// the last route checked is the current one.
		/// </summary>
		public void SelectNextNotDone()
		{
			if (this.spline != null)
			{
				var splinePath = this.spline.spline;
				if (splinePath != null)
				{
					int currentIndex = 0;
					for (var index = 0; index < this.battle.map.routes.list.Count; index++)
					{
						var route = this.battle.map.routes.list[index];
						if (route == this.spline.GetRouteInfo())
						{
							currentIndex = index;
							break;
						}
					}

					int iterations = 0;
					var isFound = false;
					while (true)
					{
						currentIndex++;
						if (currentIndex >= this.battle.map.routes.list.Count)
						{
							currentIndex = 0;
						}

						isFound = ! this.battle.map.routes.list[currentIndex].isDone;
						if (isFound == true) break;

						iterations++;
						if (iterations >= this.battle.map.routes.list.Count) break;
					}

					if (isFound == true)
					{
						var item = this.battle.map.routes.list[currentIndex];

						var p1 = this.battle.gameplay.GetPointInfo(item.pointFromId);
						var p2 = this.battle.gameplay.GetPointInfo(item.pointToId);
						// Selecting through the end points reuses the same route lookup as a mouse
						// selection.
						this.OnPointsSelected(p1, p2);
					}
				}
			}
		}

		/// <summary>
		/// Returns the lowest digit 1 to 9 held down, or 0 when none is held. Holding 0 and holding
		/// nothing therefore both select slot 0.
		/// </summary>
		static int GetBufferIndex()
		{
			if (Input.GetKey(KeyCode.Alpha1)) { return 1; }
			if (Input.GetKey(KeyCode.Alpha2)) { return 2; }
			if (Input.GetKey(KeyCode.Alpha3)) { return 3; }
			if (Input.GetKey(KeyCode.Alpha4)) { return 4; }
			if (Input.GetKey(KeyCode.Alpha5)) { return 5; }
			if (Input.GetKey(KeyCode.Alpha6)) { return 6; }
			if (Input.GetKey(KeyCode.Alpha7)) { return 7; }
			if (Input.GetKey(KeyCode.Alpha8)) { return 8; }
			if (Input.GetKey(KeyCode.Alpha9)) { return 9; }
			return 0;
		}

		/// <summary>
		/// Unlike GetBufferIndex, this returns -1 when no digit is held, so a buffer preview
		/// appears only while a digit key is down.
		/// </summary>
		static int GetVisibleBufferIndex()
		{
			var bufferIndex = GetBufferIndex();
			if (bufferIndex > 0)
			{
				return bufferIndex;
			}
			if (Input.GetKey(KeyCode.Alpha0))
			{
				return 0;
			}
			return -1;
		}
		
		/// <summary>
		/// Copies the selected interior nodes in click order into the slot of the held digit,
		/// replacing what was there. Each entry stores the node transform's local position and a
		/// new Offset built from the node's offset.
		/// </summary>
		public void Copy()
		{
			var selectedItems = this.selectedIndexes.Where(x => x >= 1 && x < this.currentSplinePoints.Count - 1).Select(x => this.currentSplinePoints[x]);
			if (!selectedItems.Any()) return;

			var buffer = new CopyBuffer();
			this.copyBuffers[GetBufferIndex()] = buffer;

			foreach (var item in selectedItems)
			{
				var point = item.point.transform.localPosition;
				var index = item.index;
				var offset = new Gameplay.Modules.Routes.Spline.Offset(this.spline.spline.offsets[index]);
				var data = new CopyBuffer.PointData(point, offset);
				
				buffer.buffer.Add(data);
			}
		}

		/// <summary>
		/// Pairs the selected handles in click order with the buffer entries in copy order,
		/// stopping at the shorter of the two. Example: a 3-entry buffer and 2 selected nodes paste
		/// the first two entries. Each offset is wrapped in a new Offset so the spline and the
		/// buffer do not share it.
		/// </summary>
		public void Paste()
		{
			var globalBuffer = this.copyBuffers[GetBufferIndex()];
			if (globalBuffer == null || globalBuffer.buffer.Any() == false) return;
			
			var selectedItems = this.selectedIndexes.Where(x => x >= 1 && x <= this.currentSplinePoints.Count - 1).Select(x => this.currentSplinePoints[x]).ToList();
			if (!selectedItems.Any()) return;

			var index = 0;
			for (var i = 0; i < selectedItems.Count && i < globalBuffer.buffer.Count; i++)
			{
				var item = selectedItems[i];
				var itemIndex = item.index;
				
				var data = globalBuffer.buffer[index];
				// Written through a ref so the array element itself is replaced.
				ref Vector2 splinePoint = ref this.spline.spline.points[itemIndex];
				splinePoint = data.bufferPosition;
				this.spline.spline.offsets[itemIndex] = new Gameplay.Modules.Routes.Spline.Offset(data.bufferOffset);

				index++;
			}

			spline.Save();
			spline.Setup();
			this.DrawComponents();
		}

		/// <summary>
		/// Calls Reverse on the offset of each selected interior node in place, then persists and
		/// redraws.
		/// </summary>
		public void Reverse()
		{
			var selectedItems = this.selectedIndexes.Where(x => x >= 1 && x < this.currentSplinePoints.Count - 1).Select(x => this.currentSplinePoints[x]);

			foreach (var item in selectedItems)
			{
				var index = item.index;
				var offset = this.spline.spline.offsets[index];
				offset.Reverse();
			}

			spline.Save();
			spline.Setup();
			this.DrawComponents();
		}

		public void CopyRoute()
		{
			if (this.spline != null)
			{
				this.bufferRouteSpline = this.spline.spline;
				this.bufferRoute = true;
			}
		}

		/// <summary>
		/// Replaces the current spline's points, offsets, zone flags and slowdown coefficients with
		/// new arrays sized like the buffered route's. The node count can change, so the selection
		/// is reset first.
		/// </summary>
		public void PasteRoute()
		{
			this.ResetSelectedPoints();

			if (this.bufferRoute && this.bufferRouteSpline != null && this.spline != null)
			{
				var a = this.bufferRouteSpline;
				var b = this.spline;

				b.spline.points = new Vector2[a.points.Length];
				for (var pointIndex = 0; pointIndex < a.points.Length; pointIndex++)
				{
					ref Vector2 p = ref b.spline.points[pointIndex];
					p = a.points[pointIndex];
				}

				b.spline.offsets = new Gameplay.Modules.Routes.Spline.Offset[a.offsets.Length];
				for (var offsetIndex = 0; offsetIndex < a.offsets.Length; offsetIndex++)
				{
					// Each offset is wrapped in a new Offset so the two routes do not share lane
					// data.
					b.spline.offsets[offsetIndex] = new Gameplay.Modules.Routes.Spline.Offset(a.offsets[offsetIndex]);
				}

				b.spline.zoneFlags = new Database.Map.ZoneType[a.zoneFlags.Length];
				b.spline.slowdownCoefficients = new float[a.zoneFlags.Length];
				Array.Copy(a.zoneFlags, b.spline.zoneFlags, a.zoneFlags.Length);
				Array.Copy(a.slowdownCoefficients, b.spline.slowdownCoefficients, a.slowdownCoefficients.Length);

				spline.Save();
				spline.Setup();
				this.DrawComponents();
			}
		}

		/// <summary>
		/// Reverses the node order and the offsets array, then calls Reverse on every offset.
		/// Selections are reset because index positions now point at different nodes.
		/// </summary>
		public void ReverseRoute()
		{
			this.ResetSelectedPoints();

			if (this.spline != null)
			{
				var splinePath = this.spline.spline;
				if (splinePath != null)
				{
					splinePath.points = splinePath.points.Reverse().ToArray();
					splinePath.offsets = splinePath.offsets.Reverse().ToArray();
					for (var index = 0; index < splinePath.offsets.Length; index++)
					{
						var offset = splinePath.offsets[index];
						offset.Reverse();
					}

					spline.Save();
					spline.Setup();
					this.DrawComponents();
				}
			}
		}

		public void AddNodeAfter()
		{
			AddNodeAfter_INTERNAL(Vector2.zero);
		}
		
		/// <summary>
		/// Needs exactly one selected index in 0 to Count-2. A zero position means none was given,
		/// and the midpoint of the selected handle and the next one is used. Example: handles at
		/// (100,0) and (200,0) give (150,0).
		/// </summary>
		void AddNodeAfter_INTERNAL(Vector2 position)
		{
			var selectedItems = this.selectedIndexes.Where(x => x >= 0 && x < this.currentSplinePoints.Count - 1);
			if (selectedItems.Count() != 1) return;

			var selected = selectedItems.First();
			var addpoint = currentSplinePoints[selected];
			var index = addpoint.index;

			if (position == Vector2.zero)
			{
				position = Vector2.Lerp(currentSplinePoints[index].transform.localPosition, currentSplinePoints[index + 1].transform.localPosition, 0.5f);
			}
			// Handle positions include the multiscreen shift, so it is subtracted before the node
			// is stored.
			Vector2 gridOffset = this.battle.multiscreen.GetOffset();
			position = position - gridOffset;

			AddNodeAfter_INTERNAL(position, index, spline);

			spline.Save();
			spline.Setup();
			
			this.OnDeselectPoint();
			this.ResetSelectedPoints();
			
			this.DrawComponents();
		}
		
		/// <summary>
		/// Inserts at index+1 in the route info's point list and in all four parallel spline
		/// arrays, keeping them the same length. The same Offset instance goes into both the route
		/// info entry and the offsets array. New entries get zone Unknown and slowdown 0.
		/// </summary>
		private static void AddNodeAfter_INTERNAL(Vector2 position, int index, SplineVisualizer spline, bool autoGenerated = false)
		{
			var splineInfo = spline.GetRouteInfo();
			var splinePoints = splineInfo.points;
			var splinePointInfo = new Database.Map.MapRoutesModule.SplineRouteInfo.SplinePointInfo();
			splinePointInfo.offset = new Gameplay.Modules.Routes.Spline.Offset();
			// BuildPathForSpline passes true here. That is how it recognises, and strips on its
			// next run, the nodes it inserted itself.
			splinePointInfo.offset.isAutoGenerated = autoGenerated;
			splinePointInfo.position = position;
			splinePoints.Insert(index + 1, splinePointInfo);
			
			var points = spline.spline.points.ToList();
			points.Insert(index + 1, splinePointInfo.position);
			spline.spline.points = points.ToArray();

			var offsets = spline.spline.offsets.ToList();
			offsets.Insert(index + 1, splinePointInfo.offset);
			spline.spline.offsets = offsets.ToArray();

			var zoneFlags = spline.spline.zoneFlags.ToList();
			zoneFlags.Insert(index + 1, Database.Map.ZoneType.Unknown);
			spline.spline.zoneFlags = zoneFlags.ToArray();

			var slowdownCoefficients = spline.spline.slowdownCoefficients.ToList();
			slowdownCoefficients.Insert(index + 1, 0f);
			spline.spline.slowdownCoefficients = slowdownCoefficients.ToArray();
		}

		public void AddNodeBefore()
		{
			AddNodeBefore_INTERNAL(Vector2.zero);
		}
		
		/// <summary>
		/// Same selection rule as AddNodeAfter_INTERNAL. The default position is the midpoint
		/// between the selected handle and the previous one, and the inserted node takes the
		/// selected index, which moves the selected node one place later.
		/// </summary>
		public void AddNodeBefore_INTERNAL(Vector2 position)
		{
			var selectedItems = this.selectedIndexes.Where(x => x >= 0 && x < this.currentSplinePoints.Count - 1);
			if (selectedItems.Count() != 1) return;

			var selected = selectedItems.First();
			var addpoint = currentSplinePoints[selected];
			var index = addpoint.index;

			if (position == Vector2.zero)
			{
				position = Vector2.Lerp(currentSplinePoints[index].transform.localPosition, currentSplinePoints[index - 1].transform.localPosition, 0.5f);
			}
			Vector2 gridOffset = this.battle.multiscreen.GetOffset();
			position = position - gridOffset;

			AddNodeBefore_INTERNAL(position, index, spline);

			spline.Save();
			spline.Setup();
			
			this.OnDeselectPoint();
			this.ResetSelectedPoints();
			
			this.DrawComponents();
		}
		
		/// <summary>
		/// Inserts at index itself, so the node that was at index moves to index+1. Unlike the
		/// after-variant, isAutoGenerated keeps the Offset default.
		/// </summary>
		private static void AddNodeBefore_INTERNAL(Vector2 position, int index, SplineVisualizer spline, bool autoGenerated = false)
		{
			var splineInfo = spline.GetRouteInfo();
			var splinePoints = splineInfo.points;
			var splinePointInfo = new Database.Map.MapRoutesModule.SplineRouteInfo.SplinePointInfo();
			splinePointInfo.offset = new Gameplay.Modules.Routes.Spline.Offset();
			splinePointInfo.position = position;
			splinePoints.Insert(index, splinePointInfo);
			
			var points = spline.spline.points.ToList();
			points.Insert(index, splinePointInfo.position);
			spline.spline.points = points.ToArray();

			var offsets = spline.spline.offsets.ToList();
			offsets.Insert(index, splinePointInfo.offset);
			spline.spline.offsets = offsets.ToArray();

			var zoneFlags = spline.spline.zoneFlags.ToList();
			zoneFlags.Insert(index, Database.Map.ZoneType.Unknown);
			spline.spline.zoneFlags = zoneFlags.ToArray();

			var slowdownCoefficients = spline.spline.slowdownCoefficients.ToList();
			slowdownCoefficients.Insert(index, 0f);
			spline.spline.slowdownCoefficients = slowdownCoefficients.ToArray();
		}

		/// <summary>
		/// Only interior nodes are removed. The removals run in descending order so that earlier
		/// removals do not shift the indexes still to be removed. Example: removing 2 and 4 from 6
		/// nodes removes 4 first, then 2.
		/// </summary>
		public void RemoveCurrent()
		{
			var selectedItems = this.selectedIndexes.Where(x => x >= 1 && x < this.currentSplinePoints.Count - 1).ToList();
			if (!selectedItems.Any()) return;

			var selectedItemsIndexes =
				selectedItems.Select(x => this.currentSplinePoints[x].index).OrderByDescending(x => x);

			var points = spline.spline.points.ToList();
			var offsets = spline.spline.offsets.ToList();
			var zoneFlags = spline.spline.zoneFlags.ToList();
			var slowdownCoefficients = spline.spline.slowdownCoefficients.ToList();
			
			foreach (var index in selectedItemsIndexes)
			{
				points.RemoveAt(index);
				offsets.RemoveAt(index);
				zoneFlags.RemoveAt(index);
				slowdownCoefficients.RemoveAt(index);
			}
			
			spline.spline.points = points.ToArray();
			spline.spline.offsets = offsets.ToArray();
			spline.spline.zoneFlags = zoneFlags.ToArray();
			spline.spline.slowdownCoefficients = slowdownCoefficients.ToArray();

			// The removed indexes are no longer valid, so the selection is cleared before the
			// redraw.
			this.ResetSelectedPoints();
			
			this.OnDeselectPoint();
			
			spline.Setup();
			spline.Save();
			
			this.DrawComponents();
		}

		/// <summary>
		/// Replaces each selected interior node's offset with a new default Offset.
		/// </summary>
		public void ResetOffsets()
		{
			var selectedItems = this.selectedIndexes.Where(x => x >= 1 && x < this.currentSplinePoints.Count - 1).ToList();
			if (!selectedItems.Any()) return;
			
			foreach (var item in selectedItems)
			{
				var splineItem = this.currentSplinePoints[item];
				var itemIndex = splineItem.index;
				this.spline.spline.offsets[itemIndex] = new Gameplay.Modules.Routes.Spline.Offset();
			}

			spline.Setup();
			spline.Save();
			
			this.DrawComponents();
		}

		/// <summary>
		/// Immediate-mode drawing of the spline, the ellipse around each gameplay point, and the
		/// buffer preview for the digit currently held.
		/// </summary>
		public void OnGUI()
		{
			var offset = this.multiscreenModule.GetOffset3D();
			if (this.spline != null)
			{
				this.spline.DrawGUI(offset);
			}
			
			this.DrawPointEllipses(offset);
			this.ShowBuffer();
		}

		/// <summary>
		/// Each gameplay point is outlined as a closed 16-vertex polygon. The vertices come from
		/// Math.ArrangeByEllipse for i = 0 to 15, with horizontal radius r·scale and vertical
		/// radius r·aspectRatio·scale, around the shifted and scaled position.
		/// </summary>
		void DrawPointEllipses(Vector2 offset)
		{
			float gameplayScale = battle.GetRoot().GetGameplayScale();
			foreach (var pointInfo in battle.gameplay.points)
			{
				var arr0 = SplineVisualizer.ScreenToGUIPoint(Math.ArrangeByEllipse((pointInfo.GetPosition() + offset) * gameplayScale, 0, 16, 360f, pointInfo.GetRadius() * gameplayScale, pointInfo.GetRadius() * battle.parameters.world.aspectRatio * gameplayScale, 0f), battle.GetRoot().GetWindow());
				var arr0Temp = arr0;
				for (int i = 1; i < 16; i++)
				{
					var arrI = SplineVisualizer.ScreenToGUIPoint(Math.ArrangeByEllipse((pointInfo.GetPosition() + offset) * gameplayScale, i, 16, 360f, pointInfo.GetRadius() * gameplayScale, pointInfo.GetRadius() * battle.parameters.world.aspectRatio * gameplayScale, 0f), battle.GetRoot().GetWindow());

					SplineVisualizer.GUILine.Draw(arr0Temp, arrI);

					arr0Temp = arrI;
				}
				// Closes the outline from the last vertex back to the first.
				SplineVisualizer.GUILine.Draw(arr0Temp, arr0);
			}
		}

		/// <summary>
		/// Runs on every OnGUI call but rebuilds only when the held digit changes. The old preview
		/// is always removed first, so releasing the digit (-1) or choosing an empty slot leaves
		/// nothing shown. Entries appear as red, non-editable handles numbered from 1.
		/// </summary>
		private void ShowBuffer()
		{
			var index = GetVisibleBufferIndex();
			if (this.currentShowingBufferIndex == index) return;

			this.currentShowingBufferIndex = index;

			this.HideBuffer();
			if (this.currentShowingBufferIndex < 0) return;

			var selectedItems = this.copyBuffers[this.currentShowingBufferIndex];
			if (selectedItems == null) return;

			var root = this.battle.GetRoot().GetWindow();
			var current = this.GetWindow();
			for (int i = 0; i < selectedItems.buffer.Count; ++i)
			{
				var controlInstance = this.splinePointSource.Spawn();
				controlInstance.SetParent(this.container);
				controlInstance.SetTransformAs(this.splinePointSource);
				this.RegisterSubComponent(controlInstance);
				controlInstance.editable = false;
				controlInstance.index = i;

				var point = selectedItems.buffer[i].bufferPosition;
				var localPosition = WindowSystem.ConvertPoint(point, root, current);
				controlInstance.transform.localPosition = localPosition;

				controlInstance.SetColor(Color.red);
				controlInstance.SetText(string.Format("{0}", i + 1));

				this.bufferPoints.Add(controlInstance);
			}
		}

		private void HideBuffer()
		{
			foreach (var item in this.bufferPoints)
			{
				this.UnregisterSubComponent(item);
				item.Recycle();
			}
			this.bufferPoints.Clear();
		}

		/// <summary>
		/// For nodes 2 to Length-3, finds the first point ellipse that contains that node on any
		/// lane. FindBypassNode's result then replaces the node position and offset. After a
		/// change, the next node is skipped.
		/// </summary>
		public void BuildPathAuto()
		{
			if (this.spline.spline.points == null || this.spline.spline.points.Any() == false) return;

			// Cast to nullable so FirstOrDefault can return null when no ellipse contains the
			// node.
			var ellipses = this.battle.gameplay.points.Select(x => new Ellipse(x.GetPosition(), new Vector2(x.GetRadius(), x.GetRadius() * this.battle.parameters.world.aspectRatio))).Cast<Ellipse?>().ToList();

			bool changed = false;
			for (int i = 2; i < this.spline.spline.points.Length - 2; ++i)
			{
				var currentEllipse = ellipses.FirstOrDefault(x => x.HasValue && this.spline.spline.subSplines.Any(subPoints => BRINOLIO.Math.IsInEllipse(subPoints.points[i], x.Value.origin, x.Value.radius.x, x.Value.radius.y) == true));
				
				if (currentEllipse == null) continue;

				Vector2? p = null;
				BRINOLIO.Gameplay.Modules.Routes.Spline.Offset offset;
				bool isLong;
				if (!FindBypassNode(this.spline, currentEllipse.Value, i, out p, out offset, out isLong) || !p.HasValue || offset == null) continue;

				ref Vector2 point = ref this.spline.spline.points[i];
				point = p.Value;
				this.spline.spline.offsets[i] = offset;
				changed = true;
				++i;
			}

			if (changed == false) return;

			this.spline.Setup();
			this.spline.Save();
			this.DrawComponents();
		}

		public void BuildPath()
		{
			BuildPathForSpline(this.spline);
		}

		/// <summary>
		/// Runs the automatic path build on every route, not only the one being edited.
		/// </summary>
		public void BuildPaths()
		{
			var routes = this.battle.routes.GetList();
			for (var i = 0; i < routes.Count; i++)
			{
				var route = routes[i];
				var spline = this.battle.editor.GetSplineVisualizer(route.spline);
				BuildPathForSpline(spline);
			}
		}

		void BuildPathForSpline(SplineVisualizer spline)
		{
			if (spline == null || spline.spline.points == null) return;

			var changed = false;

			var points = new List<Vector2>();
			var offsets = new List<Gameplay.Modules.Routes.Spline.Offset>();
			for (int v = 0; v < spline.spline.offsets.Length; ++v)
			{
				if(spline.spline.offsets[v].isAutoGenerated == true) continue;
				points.Add(spline.spline.points[v]);
				offsets.Add(spline.spline.offsets[v]);
			}
			spline.spline.SetPoints(points.ToArray(), offsets.ToArray(), spline.spline.zoneFlags.ToArray(), spline.spline.slowdownCoefficients.ToArray());
			spline.Setup();

			var ellipses = this.battle.gameplay.points.Select(x => new Ellipse(x.GetPosition(), new Vector2(x.GetRadius(), x.GetRadius() * this.battle.parameters.world.aspectRatio))).ToList();
			// Ellipses holding the first or last kept node are the route's own end points and are
			// never bypassed.
			ellipses.RemoveAll(x => x.Contains(points[0]) || x.Contains(points[points.Count - 1]));
			var allEllipses = ellipses.ToList();
			// The bound is read again on every pass, because nodes are inserted and removed inside
			// the loop.
			for (int i = 1; i < spline.spline.points.Length - 2; ++i)
			{
				float? projStart = null;
				float? projTo = null;
				int ellipseIndex = -1;
				for (int s = 0; s < spline.spline.subSplines.Length; ++s)
				{
					var line = new Line2D(spline.spline.subSplines[s].points[i], spline.spline.subSplines[s].points[i + 1]);

					for (int e = 0; e < ellipses.Count; ++e)
					{
						var ellipsee = ellipses[e];

						float? projellStart, projellTo;
						ellipsee.FindLine2DIntersection(line, out projellStart, out projellTo);
	
						if (!projellStart.HasValue || !projellTo.HasValue) continue;

						// An intersection counts only if its midpoint lies strictly inside the
						// segment. Example: (0.3, 0.5) gives 0.4 and is kept, while (0.8, 1.4)
						// gives 1.1 and is skipped. Across all lanes, the hit with the smallest
						// start parameter wins, which is the first obstacle along the segment.
						var ellipseProjStep = (projellStart.Value + projellTo.Value)/ 2f;
						if (ellipseProjStep <= 0f || ellipseProjStep >= 1f) continue;
						
						if (projStart == null || projStart.Value > projellStart.Value)
						{
							projStart = projellStart;
							projTo = projellTo;
							ellipseIndex = e;
						}
					}
				}
			
				if (!projStart.HasValue || !projTo.HasValue) continue;
				
				var currentEllipse = ellipses[ellipseIndex];

				// Each ellipse is bypassed at most once per build.
				ellipses.RemoveAt(ellipseIndex);
				
				var pointsList = spline.spline.points.ToList();
				var offsetsList = spline.spline.offsets.ToList();
				bool removed = false;
				// Later nodes that fall inside the chosen ellipse on any lane are removed, going
				// backwards so that lower indexes stay valid. The last node is never checked.
				for (int p = offsetsList.Count - 2; p > i; --p)
				{
					int j;
					for (j = 0; j < spline.spline.subSplines.Length; ++j)
					{
						if (currentEllipse.Contains(spline.spline.subSplines[j].points[p]))
						{
							pointsList.RemoveAt(p);
							offsetsList.RemoveAt(p);
							removed = true;
							break;
						}
					}
					if (removed)
					{
						spline.spline.points = pointsList.ToArray();
						spline.spline.offsets = offsetsList.ToArray();
						spline.Setup();
					}
				}

				var separatorLine = new Line2D(spline.spline.points[i], spline.spline.points[i + 1]);

				float percentageNodeProjection = (projStart.Value + projTo.Value) / 2f;
				Vector2 p1 = separatorLine.GetPoint(percentageNodeProjection);

				AddNodeAfter_INTERNAL(p1, i, spline, true);
				spline.Setup();

				Vector2? point = null;
				Gameplay.Modules.Routes.Spline.Offset offset = null;
				bool isLong;
				if (!FindBypassNode(spline, currentEllipse, i + 1, out point, out offset, out isLong) || !point.HasValue || offset == null) continue;

				ref Vector2 point_p = ref spline.spline.points[i + 1];
				point_p = point.Value;
				spline.spline.offsets[i + 1] = offset;
				
				// When the bypass only shifted lanes instead of going around, border nodes are
				// added. i is advanced past them so the next pass starts after the inserted nodes.
				if (!isLong)
				{
					i += InsertBorderNodes(spline, allEllipses, currentEllipse, i + 1);
				}

				changed = true;
			}

			if (changed == false) return;

			spline.spline.Recalculate();
			spline.Setup();
			spline.Save();
			this.DrawComponents();
		}

		/// <summary>
		/// Adds up to two nodes just outside the ellipse, on the lines from the bypass node toward
		/// its previous and next neighbours. Each candidate sits 60 units beyond where its line
		/// leaves the ellipse. It returns how many nodes it inserted, 0 to 2.
		/// </summary>
		private static int InsertBorderNodes(SplineVisualizer spline, List<Ellipse> ellipses, Ellipse currentEllipse, int nodeIdx)
		{
			var nodePosition = spline.spline.points[nodeIdx];

			var prevPosition = spline.spline.points[nodeIdx - 1];
			var nextPosition = spline.spline.points[nodeIdx + 1];

			var prevLine = new Line2D(nodePosition, prevPosition);
			var nextLine = new Line2D(nodePosition, nextPosition);

			var buffer1 = 0f;
			var buffer2 = 0f;
			currentEllipse.FindLine2DProjection(prevLine, out buffer1, out buffer2);
			var prevDistance = prevLine.GetDistance(buffer2);
			var prevPoint = prevLine.GetPointByDistance(prevDistance + 60f);
			currentEllipse.FindLine2DProjection(nextLine, out buffer1, out buffer2);
			var nextDistance = nextLine.GetDistance(buffer2);
			var nextPoint = nextLine.GetPointByDistance(nextDistance + 60f);

			// A candidate is rejected if it lies within 60 units of the neighbour. Example:
			// leaving the ellipse at 40 puts the candidate at 100, and a neighbour at 120 is only
			// 20 away, so it is rejected.
			bool prevCollision = (prevPoint - prevPosition).sqrMagnitude < 60f * 60f;
			bool nextCollision = (nextPoint - nextPosition).sqrMagnitude < 60f * 60f;

			// A positive dot product means the neighbour and the bypass node lie in the same
			// direction from the candidate, so the candidate has passed the neighbour.
			prevCollision |= Vector2.Dot(prevPosition - prevPoint, nodePosition - prevPoint) > 0f;
			nextCollision |= Vector2.Dot(nextPosition - nextPoint, nodePosition - nextPoint) > 0f;

			// A candidate inside any other ellipse is rejected too. Once both are rejected, no
			// node is added.
			for (int b = 0; b < ellipses.Count; ++b)
			{
				if(ellipses[b] == currentEllipse) continue;

				if (prevCollision == false)
				{
					var e = ellipses[b];
					if (e.Contains(prevPoint))
					{
						prevCollision = true;
					}
				}

				if (nextCollision == false)
				{
					var e = ellipses[b];
					if (e.Contains(nextPoint))
					{
						nextCollision = true;
					}
				}

				if (prevCollision == true && nextCollision == true)
				{
					return 0;
				}
			}

			int result = 0;
			// Inserting before shifts the bypass node one place on, so nodeIdx is advanced before
			// the node after it is inserted.
			if (!prevCollision) 
			{
				AddNodeBefore_INTERNAL(prevPoint, nodeIdx, spline);
				result++;
				nodeIdx++;
			}
			if (!nextCollision)
			{
				AddNodeAfter_INTERNAL(nextPoint, nodeIdx, spline);
				result++;
				nodeIdx++;
			}
			spline.Setup();
			return result;
		}

		/// <summary>
		/// Computes a replacement node and lane offsets that move the lanes out of an ellipse
		/// around node index. It returns false when no lane line meets the ellipse, or when the
		/// bypass point projects outside the prev to next segment. goneAround is set when every
		/// lane ends up on one side.
		/// </summary>
		private bool FindBypassNode(SplineVisualizer spline, Ellipse ellipse, int index, out Vector2? point, out Gameplay.Modules.Routes.Spline.Offset offset, out bool goneAround)
		{
			point = null;
			offset = new Gameplay.Modules.Routes.Spline.Offset();
			goneAround = false;
			
			var prevNodePosition = spline.spline.points[index - 1];
			var nextNodePosition = spline.spline.points[index + 1];

			var prevSubPoints = new Vector2[8];
			var nextSubPoints = new Vector2[8];

			for (int j = 0; j < 8; j++)
			{
				prevSubPoints[j] = spline.spline.subSplines[j].points[index - 1];
				nextSubPoints[j] = spline.spline.subSplines[j].points[index + 1];
			}

			var collisionsFirstPoint = new Vector2?[8];
			var collisionsSecondPoint = new Vector2?[8];

			// Each lane line is moved back from the node by 2.5 times the larger ellipse radius,
			// so the intersection search begins well before the ellipse. Example: radii 40 and 30
			// give 100 units.
			var offsetIndex = 2.5f * Mathf.Max(ellipse.radius.x, ellipse.radius.y);

			for (int j = 0; j < 8; j++)
			{
				var subLine = new Line2D(prevSubPoints[j], nextSubPoints[j]);
				subLine.Normalize();
				subLine.origin = spline.spline.subSplines[j].points[index];
				subLine.origin = subLine.GetPoint(-offsetIndex);
				
				ellipse.FindLine2DIntersection(subLine, out collisionsFirstPoint[j], out collisionsSecondPoint[j]);
			}

			if (collisionsFirstPoint.All(x => x.HasValue == false) || collisionsSecondPoint.All(x => x.HasValue == false)) return false;

			Vector2? minSubLimit = null;
			float? minSubDistance = null;

			Vector2? maxSubLimit = null;
			float? maxSubDistance = null;

			// Entry hits are ranked by closeness to the previous node and exit hits by closeness
			// to the next node. The bypass point is the midpoint of the two winners.
			for (int j = 0; j < 8; j++)
			{
				if (collisionsFirstPoint[j].HasValue)
				{
					var distance = (prevNodePosition - collisionsFirstPoint[j].Value).sqrMagnitude;
					if (minSubDistance == null || distance < minSubDistance.Value)
					{
						minSubDistance = distance;
						minSubLimit = collisionsFirstPoint[j].Value;
					}
				}

				if (collisionsSecondPoint[j].HasValue)
				{
					var distance = (nextNodePosition - collisionsSecondPoint[j].Value).sqrMagnitude;
					if (maxSubDistance == null || distance < maxSubDistance.Value)
					{
						maxSubDistance = distance;
						maxSubLimit = collisionsSecondPoint[j].Value;
					}
				}
			}

			if (!minSubLimit.HasValue || !maxSubLimit.HasValue) return false;
			point = (minSubLimit.Value + maxSubLimit.Value) / 2f;
			var splineLine = new Line2D(prevNodePosition, nextNodePosition);
			var proj = splineLine.GetProjectedPointValue(point.Value);

			if (float.IsNaN(proj) || proj < 0f || proj > 1f)
			{
				return false;
			}

			// Lanes 6 and 7 at the bypass parameter define a line across the route. The ellipse's
			// nodes are projected onto it, so the smallest and largest values give the ellipse's
			// extent across the lanes.
			var centerLine1 = new Line2D(prevSubPoints[6], nextSubPoints[6]);
			var centerLine0 = new Line2D(prevSubPoints[7], nextSubPoints[7]);

			var separatorLine = new Line2D(centerLine1.GetPoint(proj), centerLine0.GetPoint(proj));
			separatorLine.Normalize();

			var ellipseNodes = ellipse.Nodes;
			var separatorLinePoints = ellipseNodes.Select(x => separatorLine.GetProjectedPointValue(x)).Where(x => float.IsNaN(x) == false).OrderBy(x => x).ToArray();

			if (separatorLinePoints.Length < 2) return false;
			float minDistPoint = Enumerable.First(separatorLinePoints);
			float maxDistPoint = Enumerable.Last(separatorLinePoints);
			var separatorLinePoint = separatorLine.GetProjectedPointValue(point.Value);
			var minPoint = separatorLine.GetPoint(minDistPoint);
			var maxPoint = separatorLine.GetPoint(maxDistPoint);
			splineLine.origin = ellipse.origin;
			// Ends are swapped when IsPointInRightSide reports the min end, relative to the route
			// direction moved to the ellipse centre.
			if (splineLine.IsPointInRightSide(minPoint))
			{
				var temp = minPoint;
				minPoint = maxPoint;
				maxPoint = temp;
				var temp2 = minDistPoint;
				minDistPoint = maxDistPoint;
				maxDistPoint = temp2;
			}

			var pointsToLeft = new List<int>();
			var pointsToRight = new List<int>();
			// Each lane is put into one of two groups by a side test of the ellipse origin against
			// that lane's line at this node.
			for (int j = 0; j < 8; j++)
			{
				var subLine = new Line2D(prevSubPoints[j], nextSubPoints[j]);
				subLine.origin = spline.spline.subSplines[j].points[index];
				if(subLine.IsPointInRightSide(ellipse.origin) == transform)
				{
					pointsToLeft.Add(j);
				} else
				{
					pointsToRight.Add(j);
				}
			}

			var pointsPaddingBetween = this.battle.parameters.units.columnsPadding;
			// With all lanes in one group, the node is pushed beyond one end of the ellipse's
			// extent by 4.5 column paddings, and the lane offsets stay at default. Example:
			// padding 10 and minimum -50 give a position of -95.
			if (!pointsToRight.Any())
			{
				point = separatorLine.GetPoint(minDistPoint - pointsPaddingBetween * 4.5f);
				goneAround = true;
				return true;
			}
			if (!pointsToLeft.Any())
			{
				point = separatorLine.GetPoint(maxDistPoint + pointsPaddingBetween * 4.5f);
				goneAround = true;
				return true;
			}

			// Even lanes in the left group and odd lanes in the right group are counted. The first
			// non-zero count decides which way the node shifts, one padding per counted lane. The
			// other group's offsets are set to the ellipse width.
			var leftToLeftCount = pointsToLeft.Count(x => (x % 2) == 0);
			var rightToRightCount = pointsToRight.Count(x => (x % 2) == 1);

			if (leftToLeftCount > 0)
			{
				separatorLinePoint = maxDistPoint + leftToLeftCount * pointsPaddingBetween;
				point = separatorLine.GetPoint(separatorLinePoint);

				foreach (var pointRight in pointsToRight)
				{
					offset.offsets[pointRight] = (maxDistPoint - minDistPoint);
				} 
			} else
			if (rightToRightCount > 0)
			{
				separatorLinePoint = minDistPoint - rightToRightCount * pointsPaddingBetween;
				point = separatorLine.GetPoint(separatorLinePoint);

				foreach (var pointLeft in pointsToLeft)
				{
					offset.offsets[pointLeft] = (maxDistPoint - minDistPoint);
				}
			} else
			{
				// With neither count, the lanes split around the bypass point. Example: extent -40
				// to 60 with the point at 10 gives right-group offsets of 50 and left-group
				// offsets of 50.
				foreach (var pointRight in pointsToRight)
				{
					offset.offsets[pointRight] = (separatorLinePoint - minDistPoint);
				}
				foreach (var pointLeft in pointsToLeft)
				{
					offset.offsets[pointLeft] = (maxDistPoint - separatorLinePoint);
				}
			}

			return true;
		}

		/// <summary>
		/// Earlier listener components are removed first so repeated shows do not stack handlers.
		/// Digit+C copies into that digit's slot, and 0+C or Ctrl+C copy into slot 0. Minus and
		/// KeypadPlus add before, Equals and KeypadMinus add after, and Delete removes. Left Ctrl+U
		/// undoes and left Ctrl+J redoes.
		/// </summary>
		void SetupHotKeyListener()
		{
			this.DestroyHotKeyListener();

			var component = this.gameObject.AddComponent<HotKeyListenerComponent>();
			component.AddCombination(new[] { KeyCode.Alpha0, KeyCode.C }, this.Copy);
			component.AddCombination(new[] { KeyCode.Alpha1, KeyCode.C }, this.Copy);
			component.AddCombination(new[] { KeyCode.Alpha2, KeyCode.C }, this.Copy);
			component.AddCombination(new[] { KeyCode.Alpha3, KeyCode.C }, this.Copy);
			component.AddCombination(new[] { KeyCode.Alpha4, KeyCode.C }, this.Copy);
			component.AddCombination(new[] { KeyCode.Alpha5, KeyCode.C }, this.Copy);
			component.AddCombination(new[] { KeyCode.Alpha6, KeyCode.C }, this.Copy);
			component.AddCombination(new[] { KeyCode.Alpha7, KeyCode.C }, this.Copy);
			component.AddCombination(new[] { KeyCode.Alpha8, KeyCode.C }, this.Copy);
			component.AddCombination(new[] { KeyCode.Alpha9, KeyCode.C }, this.Copy);
			component.AddCombination(new[] { KeyCode.LeftControl, KeyCode.C }, this.Copy);
			component.AddCombination(new[] { KeyCode.RightControl, KeyCode.C }, this.Copy);
			
			component.AddCombination(new[] { KeyCode.Minus }, this.AddNodeBefore);
			component.AddCombination(new[] { KeyCode.Equals }, this.AddNodeAfter);
			component.AddCombination(new[] { KeyCode.KeypadPlus }, this.AddNodeBefore);
			component.AddCombination(new[] { KeyCode.KeypadMinus }, this.AddNodeAfter);
			component.AddCombination(new[] { KeyCode.Delete }, this.RemoveCurrent);
			
			component.AddCombination(new[] { KeyCode.LeftControl, KeyCode.U }, this.Undo);
			component.AddCombination(new[] { KeyCode.LeftControl, KeyCode.J }, this.Redo);
		}

		void Undo()
		{
			EditorRollback.Undo();
		}

		void Redo()
		{
			EditorRollback.Redo();
		}
		
		/// <summary>
		/// Removes every HotKeyListenerComponent on this GameObject, including any not added by
		/// this class.
		/// </summary>
		void DestroyHotKeyListener()
		{
			var currentComponents = this.gameObject.GetComponents<HotKeyListenerComponent>();
			foreach (var currentComponent in currentComponents)
			{
				Destroy(currentComponent);
			}
		}
		
		/// <summary>
		/// Converts the new multiscreen offset into this window's space and moves every node handle
		/// and sub-handle by its difference from lastOffset. Example: going from (100,0) to (130,0)
		/// moves each handle by (30,0). Node transforms are left alone, since they are stored
		/// without the shift.
		/// </summary>
		void OnOffsetChanged(Vector3 offset)
		{
			var newOffset = WindowSystem.ConvertPoint(offset, this.battle.GetRoot().GetWindow(), this.GetWindow());
			var delta = newOffset - this.lastOffset;

			for (var i = 0; i < this.currentSplinePoints.Count; i++)
			{
				var point = this.currentSplinePoints[i];
				point.AddOffset(delta);
			}
			for (var i = 0; i < this.currentSplinePointSub.Count; i++)
			{
				var point = this.currentSplinePointSub[i];
				point.AddOffset(delta);
			}

			this.lastOffset = newOffset;
		}

		/// <summary>
		/// One numbered copy slot: an ordered list of copied nodes that Paste consumes in order.
		/// </summary>
		private class CopyBuffer
		{
			/// <summary>
			/// Position and offset of one copied node. Paste wraps the offset in a new Offset, so
			/// pasting does not let the spline share the buffered instance.
			/// </summary>
			public class PointData
			{
				public readonly Vector2 bufferPosition;
				public readonly Gameplay.Modules.Routes.Spline.Offset bufferOffset;

				public PointData(Vector2 bufferPosition, Gameplay.Modules.Routes.Spline.Offset bufferOffset)
				{
					this.bufferPosition = bufferPosition;
					this.bufferOffset = bufferOffset;
				}
			}

			public readonly List<PointData> buffer = new List<PointData>();
		}
	}
}
