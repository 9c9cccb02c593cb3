/*
 * Draws colored borders around the areas each player holds on the map, using a Voronoi diagram
 * built from the gameplay points. Each Update checks the points' needToUpdateVoronoiCell flags.
 * When a non-neutral point has set one, RefreshBorders rebuilds the diagram, joins the cell edges
 * of each non-neutral color into zones, offsets their outlines by borderOffset and spawns pooled
 * border components for them. The border setters trigger the same rebuild, and old borders are
 * always hidden before new ones spawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Gameplay.Modules.Gameplay;
using UnityEngine;
using UnityEngine.Extensions;
using VoronoiNS;

namespace BRINOLIO.Gameplay.Modules
{
	[Serializable]
	public class ZonesModule : ModuleBase
	{
		private readonly List<UI.Gameplay.BorderVisualizerComponent> borders = new List<UI.Gameplay.BorderVisualizerComponent>();

		public float borderOffset = 10;
		public float borderSegmentLength = 100;
		public float borderScale = 5;
		public float borderAlpha = 0.4f;

		public VoronoiDiagram voronoiMap = null;
		public Dictionary<VoronoiNS.Zone, List<UnityEngine.Vector2>> voronoiZones = null;
		public UI.Gameplay.BorderVisualizerComponent borderVisualizerSource;

		public ZonesModule(Battle battle, UI.Gameplay.Gameplay.GameplayComponent root) : base(battle, root)
		{
			this.borderVisualizerSource = this.root.borderVisualizerSource;
		}

		public override void OnLoadEnd()
		{
			// The pool is sized to the map's point count before the first diagram is built; no
			// borders are shown here.
			borderVisualizerSource.CreatePool(battle.map.points.list.Count, borderVisualizerSource.transform.parent);
			GenerateVoronoiMap();

			base.OnLoadEnd();
		}

		public override void OnUnload(Action callback)
		{
			// An immediate hide empties the border list at once, before the pool is cleared.
			HideBorders(true);
			borderVisualizerSource.ClearPool();

            base.OnUnload(callback);
		}

		public override void Update(float deltaTime)
		{
			base.Update(deltaTime);

			UpdateVoronoiZones();
		}

		public void SetBorderOffset(float offset)
		{
			this.borderOffset = offset;
			RefreshBorders();
		}

		public void SetBorderSegmentLength(float length)
		{
			this.borderSegmentLength = length;
			RefreshBorders();
		}

		public void SetBorderScale(float scale)
		{
			this.borderScale = scale;
			RefreshBorders();
		}

		public void SetBorderAlpha(float alpha)
		{
			this.borderAlpha = alpha;
			RefreshBorders();
		}

		public void HideBorders(bool immediate = false)
		{
			// An animated hide passes a callback that drops each border from the list once its
			// hide is done, while an immediate hide clears the list right away.
			var callback = immediate ? null : new Action<UI.Gameplay.BorderVisualizerComponent>(delegate (UI.Gameplay.BorderVisualizerComponent obj) { OnBorderHidden(obj); });

			for (var i = 0; i < borders.Count; i++)
				borders[i].Hide(immediate, callback);

			if (immediate)
				borders.Clear();
		}

		void OnBorderHidden(UI.Gameplay.BorderVisualizerComponent border)
		{
			borders.Remove(border);
		}

		public void ShowBorders()
		{
			// Existing borders are hidden first; if there are no zones yet, nothing new is
			// spawned.
			HideBorders();

			if (voronoiZones == null)
				return;

			foreach (var o in voronoiZones)
			{
				var component = borderVisualizerSource.Spawn();
				component.Create(o.Value, borderSegmentLength, borderScale, borderAlpha, o.Key.color);
				borders.Add(component);
			}
		}

		void UpdateVoronoiZones()
		{
			var points = battle.gameplay.points;

			var needToUpdateCells = false;
			var neutralPlayer = battle.players.neutral;
			for (var i = 0; i < points.Count; i++)
			{
				var point = points[i];
				// Flags on neutral points alone never trigger a rebuild.
				if (point.GetOwner() == neutralPlayer)
					continue;
				if (point.needToUpdateVoronoiCell)
				{
					needToUpdateCells = true;
					break;
				}
			}

			if(!needToUpdateCells)
				return;

			RefreshBorders();

			// Every flag, neutral ones included, is cleared after a rebuild, so later Updates stay
			// idle until a point sets its flag again.
			for (var i = 0; i < points.Count; i++)
				points[i].needToUpdateVoronoiCell = false;
		}

		void RefreshBorders()
		{
			GenerateVoronoiMap();

			// NOTE: this way we replacing neutral cells with unowned cells!
			var generatedCells = voronoiMap.generatedCells;
			// Cell colors are compared with the neutral player's index, so neutral cells add no
			// lines and their area gets no border.
			var neutralColor = battle.players.neutral.index;

			var colorLines = new Dictionary<int, List<Line>>();
			foreach (var o in generatedCells)
			{
				var cell =o.Value;
				if (cell.color == neutralColor)
					continue;

				List<Line> lines;
				// The lines of all cells of one color are pooled into one list per color before
				// they are split into zones.
				if (colorLines.TryGetValue(cell.color, out lines))
					lines.AddRange(cell.lines);
				else
					colorLines.Add(cell.color, new List<Line>(cell.lines));
			}

			var zones = LinesSegmentator.GetZones(colorLines);
			// Keys each zone to its outline, offset by borderOffset.
			voronoiZones = zones.ToDictionary(x => x, x => LinesSegmentator.GetLines(x, borderOffset));
			ShowBorders();
		}

		void GenerateVoronoiMap()
		{
			var points = battle.gameplay.points;
			// Every weight is zero, so each cell is an unweighted Voronoi region.
			var weights = Enumerable.Repeat(0u, points.Count).ToList();

			var positions = points.Select(x => x.position).ToList();

			var mapSize = new Vector2(3000, 3000);

			// A 3000 by 3000 square centered on the origin, so the bounds run from -1500 to 1500
			// on both axes.
			Rect bounds = new Rect(-0.5f * mapSize, mapSize);
			var voronoiTmp = new Delaunay.Voronoi(positions, weights, bounds);

			voronoiMap = VoronoiDiagram.CreateDiagramFromVoronoiOutput(voronoiTmp, true);

			var allCells = voronoiMap.generatedCells.Select(x => x.Value).ToList();

			// NOTE: assign cells to the points
			for (int i = 0; i < points.Count; i++)
			{
				var point = points[i];
				for (int j = 0; j < allCells.Count; j++)
				{
					var cell = allCells[j];
					// A point takes the first cell whose site lies within one unit of it; a point
					// with no such cell keeps its previous voronoiCell.
					if ((point.position - (Vector2)cell.position).sqrMagnitude <= 1)
					{
						point.voronoiCell = cell;
						break;
					}
				}
			}
		}
	}
}
