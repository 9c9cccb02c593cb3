using System;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO;
using static BRINOLIO.Math;
using UnityEngine;
using UnityEngine.Extensions;
using BRINOLIO.Gameplay;
using ME;
using BRINOLIO.Gameplay.Scene;

public class DirectionVisualizerComponent : MonoBehaviour {

	private List<PathPointsVisualizer> pathPointsVisualizers = new List<PathPointsVisualizer>();

	public SpriteRenderer pointToSource;

	public BRINOLIO.Database.BattleParametersInfo.RouteVisualizer options {
		get { 
			if (GetBattle() == null) return null;
			return GetBattle().parameters.routeVisualizer;
		}
	}

	public BRINOLIO.Gameplay.Scene.Point pointFrom {
		get; private set;
	}
	public BRINOLIO.Gameplay.Scene.Point pointTo {
		get; private set;
	}

	[Flags]
	public enum ArrowMode {
		ShowArrow   = 0x1,
		ShowPath    = 0x2,
	}

	private List<Color> meshColors = new List<Color>();
	public void ShowArrow(Vector2 from, Vector2 to, bool immediately, ArrowMode arrowMode)
	{
		var battle = GetBattle();
		if (battle == null) return;
		var pointsCount = (from - to).sqrMagnitude < 400.0f * 400.0f ? 4 : 2;

		this.from = from;
		this.to = to;

		Init(immediately);

		var showPath = (arrowMode & ArrowMode.ShowPath) != 0;
		UpdatePointToView(showPath, immediately);
		if (showPath == false) {
			this.HidePathPoints();
		}

		pointFrom = null;
		pointTo = null;

		TweenerGlobal.gameTimeInstance.removeTweens(directionTag);

		var rot = (to - from).sqrMagnitude <= 0 ? Quaternion.identity : Quaternion.LookRotation(to - from, Vector3.back);
		var xOffset = 30f;
		var xMaxOffset = 80f;

		float[] p;

		var offSetX = Mathf.Lerp(xOffset, xMaxOffset, (to - from).magnitude / 2000f);
		var dot = Vector2.Dot((to - from).normalized, Vector2.right);
		var offSetY = rot * (Vector3) (Vector2.left * 40f * dot);
		var offSet = rot * (Vector3) new Vector2(offSetX, 0);

		var vec1 = from + new Vector2(offSet.x, offSet.y);
		var vec2 = new Vector2(to.x, to.y);
		var vecs = new[] { vec1, Vector2.Lerp(vec1, vec2, 0.4f) + new Vector2(offSetY.x, offSetY.y), vec2 };
		var vec2Center = vecs[1];

		var top = Interpolate.NewCatmullRom( vecs, out p, pointsCount, false);
				
		vec1 = from - new Vector2(offSet.x, offSet.y);
		vec2 = new Vector2(to.x, to.y);
		vecs = new[] { vec1, Vector2.Lerp(vec1, vec2, 0.4f) + new Vector2(offSetY.x * 0.5f, offSetY.y *0.5f), vec2 };
		vec2Center += vecs[1];

		var bottom = Interpolate.NewCatmullRom(vecs, out p, pointsCount, false);

		var topPoints = bottom[0].y > top[0].y || Mathf.Abs(from.x - to.x) < 0.0001f ? bottom : top;
		var bottomPoints = topPoints == top ? bottom : top;

		List<Vector2> topArrowTipPoints;
		List<Vector2> bottomArrowTipPoints;
		List<Vector2> backArrowTipPoints;

		var arrowTipFrom = CreateArrowTip(vec2Center / 2, to, out topArrowTipPoints, out bottomArrowTipPoints, out backArrowTipPoints);

		//arrow tip 도 지나치면 잘라준다.
		var to1 = new Line2D(arrowTipFrom, to);
		topPoints = topPoints.Where(x => {
			var param = to1.GetProjectedPointValue(x);
			return param <= 0;
		}).ToList();
		bottomPoints = bottomPoints.Where(x => {
			var param = to1.GetProjectedPointValue(x);
			return param <= 0;
		}).ToList();
		
		if (topPoints.Count >= 3 && bottomPoints.Count >= 3) { //ok
			if (topPoints.Count != bottomPoints.Count) {
				if (topPoints.Count > bottomPoints.Count) {
					topPoints.RemoveRange(bottomPoints.Count - 1, topPoints.Count - bottomPoints.Count);
				} else {
					bottomPoints.RemoveRange(topPoints.Count - 1, bottomPoints.Count - topPoints.Count);
				}
			}
		} else {
			topPoints.Clear();
			bottomPoints.Clear();
		}

		
		var arrowData = new ArrowData() {
			@from = from,
			to = to,
			topPoints = topPoints,
			bottomPoints = bottomPoints,
			arrowTipTopPoints = topArrowTipPoints,
			arrowTipBottomPoints = bottomArrowTipPoints,
			arrowTipBackPoints = backArrowTipPoints,
		};

		Vector3[] vertices;
		int[] indices;
		if (!TriangulateArrow(arrowData, out vertices, out indices, meshColors)) {
			return;
		}
				
				
		if (meshFilter.sharedMesh == null) meshFilter.sharedMesh = new Mesh();
		meshFilter.sharedMesh.Clear();
		meshFilter.sharedMesh.vertices = vertices;
		meshFilter.sharedMesh.triangles = indices;
		meshFilter.sharedMesh.SetColors(meshColors);
		meshFilter.sharedMesh.RecalculateNormals();
		meshFilter.sharedMesh.RecalculateBounds();

		if (arrowBreather == null) {
			arrowBreather = new ArrowBreather(this, meshFilter.sharedMesh);
		} else {
			arrowBreather.Init(this, meshFilter.sharedMesh);
		}
	}

	private bool TriangulateArrow(ArrowData arrowData, out Vector3[] list, out int[] indices, List<Color> colors) {

		list = null;
		indices = null;
		colors.Clear();

		var hasTipPoint = false;
		var tipClosestTopIndex = -1;
		Vector2 tipClosestTopPoint = Vector2.zero;
		var tipClosestBottomIndex = -1;
		Vector2 tipClosestBottomPoint = Vector2.zero;
		if (arrowData.topPoints.Count >= 2) {
			//find nearest arrow-tip line
			var lastArrowTipTopPoint = arrowData.arrowTipTopPoints[arrowData.arrowTipTopPoints.Count - 1];
			var lastTopPoint = arrowData.topPoints[arrowData.topPoints.Count - 1];
			var lastBottomPoint = arrowData.bottomPoints[arrowData.bottomPoints.Count - 1];

			var lastTopLine = new Line2D(lastTopPoint, lastArrowTipTopPoint);
			var lastBottomLine = new Line2D(lastBottomPoint, lastArrowTipTopPoint);

			for (var i = 0; i < arrowData.arrowTipBackPoints.Count - 1; i++) {
				var backLine = new Line2D(arrowData.arrowTipBackPoints[i], arrowData.arrowTipBackPoints[i + 1]);
				if (tipClosestTopIndex < 0) {
					var param = backLine.GetCrossParam(lastTopLine);
					if (param >= 0f && param <= 1f) {
						tipClosestTopIndex = i + 1;
						tipClosestTopPoint = backLine.GetPoint(param);
					}
				}
				if (tipClosestBottomIndex < 0) {
					var param = backLine.GetCrossParam(lastBottomLine);
					if (param >= 0f && param <= 1f) {
						tipClosestBottomIndex = i + 1;
						tipClosestBottomPoint = backLine.GetPoint(param);
					}
				}
				if (tipClosestTopIndex >= 0 && tipClosestBottomIndex >= 0) break;
			}
		}

		var vertexes = new List<Vector2>();
		var indexes = new List<int>();

		hasTipPoint = tipClosestTopIndex >= 0 && tipClosestBottomIndex >= 0;

		var arrowSideBackwardPoints = new List<Vector2>();

		var arrowCenterBackPoint = new Vector2(
			arrowData.arrowTipTopPoints.Sum(x => x.x) + arrowData.arrowTipBottomPoints.Sum(x => x.x),
			arrowData.arrowTipTopPoints.Sum(x => x.y) + arrowData.arrowTipBottomPoints.Sum(x => x.y)
		);
		arrowCenterBackPoint /= (arrowData.arrowTipTopPoints.Count + arrowData.arrowTipBottomPoints.Count);
		if (hasTipPoint) {
            
			arrowData.topPoints.Add(tipClosestTopPoint);
			arrowData.bottomPoints.Add(tipClosestBottomPoint);

            
			vertexes.AddRange(arrowData.topPoints);
			vertexes.AddRange(arrowData.bottomPoints);
			var pointsCount = arrowData.topPoints.Count - 1;
			for (int i = 0; i < pointsCount; i++) {
				indexes.Add(i);
				indexes.Add(i + 1);
				indexes.Add(i + pointsCount + 1);

				indexes.Add(i + pointsCount + 1);
				indexes.Add(i + 1);
				indexes.Add(i + pointsCount + 2);
			}

			var arrowCenterBackIndex = vertexes.Count;
			vertexes.Add(arrowCenterBackPoint);

			indexes.Add(pointsCount);
			indexes.Add(arrowCenterBackIndex);
			indexes.Add(arrowCenterBackIndex - 1);

			var arrowTipBackHalf1 = arrowData.arrowTipBackPoints.GetRange(0, tipClosestTopIndex);
			arrowTipBackHalf1.RemoveAt(0);
			arrowTipBackHalf1.Reverse();
			var arrowTipBackHalf2 = arrowData.arrowTipBackPoints.GetRange(tipClosestBottomIndex, arrowData.arrowTipBackPoints.Count - tipClosestBottomIndex);
			arrowTipBackHalf2.RemoveAt(arrowTipBackHalf2.Count - 1);
            
			arrowSideBackwardPoints.AddRange(arrowTipBackHalf1);
			arrowSideBackwardPoints.AddRange(arrowData.arrowTipTopPoints);

			var bottomList = new List<Vector2>(arrowData.arrowTipBottomPoints);
			bottomList.RemoveAt(bottomList.Count - 1);
			bottomList.Reverse();
			arrowSideBackwardPoints.AddRange(bottomList);
			arrowTipBackHalf2.Reverse();
			arrowSideBackwardPoints.AddRange(arrowTipBackHalf2);


			var backIndex = vertexes.Count;
			for (int i = 0; i < arrowSideBackwardPoints.Count - 1; i++) {
				indexes.Add(backIndex + i);
				indexes.Add(backIndex + i + 1);
				indexes.Add(arrowCenterBackIndex);
			}
			indexes.Add(pointsCount);
			indexes.Add(backIndex);
			indexes.Add(arrowCenterBackIndex);

			indexes.Add(backIndex + arrowSideBackwardPoints.Count - 1);
			indexes.Add(arrowCenterBackIndex - 1);
			indexes.Add(arrowCenterBackIndex);

			vertexes.AddRange(arrowSideBackwardPoints);
		} else {
			vertexes.Add(arrowCenterBackPoint);
			vertexes.AddRange(arrowData.arrowTipTopPoints);

			//arrow tip 의 top 과 bottom이 합쳐지는 시작점과 끝점이 같다. 그래서 1,2,(n-1)이 합쳐지는 지점이 top, bottom이 합쳐지는 지점.
			arrowData.arrowTipBottomPoints.Reverse();
			arrowData.arrowTipBottomPoints.RemoveAt(0);

			vertexes.AddRange(arrowData.arrowTipBottomPoints);

			arrowData.arrowTipBackPoints.RemoveAt(0);
			arrowData.arrowTipBackPoints.RemoveAt(arrowData.arrowTipBackPoints.Count - 1);
			arrowData.arrowTipBackPoints.Reverse();

			vertexes.AddRange(arrowData.arrowTipBackPoints);

			for (int i = 1; i < vertexes.Count - 1; i++) {
				indexes.Add(0);
				indexes.Add(i);
				indexes.Add(i + 1);
			}
			indexes.Add(0);
			indexes.Add(vertexes.Count - 1);
			indexes.Add(1);
		}

        
		var arrowColor = this.arrowColor;
		FillArrowColor(colors, arrowData, vertexes, arrowColor);

		if (hasTipPoint) {
			CreateArrowBorder(arrowData.topPoints.Count, arrowData.bottomPoints.Count, arrowSideBackwardPoints.Count, arrowData, vertexes, indexes, colors);
		} else {
			CreateArrowBorder(0, 0, vertexes.Count, arrowData, vertexes, indexes, colors);
		}
		list = vertexes.Select(x => new Vector3(x.x, x.y, x.y)).ToArray();
		indices = indexes.ToArray();
		return true;
	}

	private static void FillArrowColor(List<Color> colors, ArrowData arrowData, IEnumerable<Vector2> vertexes, Color baseColor) {
		colors.Clear();
		var arrowLine = new Line2D(arrowData.from, arrowData.to);
		var options = GetBattle().parameters.directionArrow;
		foreach (var vertex in vertexes) {
			var color = baseColor;
			var step = Mathf.Clamp01(arrowLine.GetProjectedPointValue(vertex));
			if (step <= options.arrowGradientLengthPercent1) {
				color.a = Mathf.Lerp(0, options.gradientValue1, step / options.arrowGradientLengthPercent1);
			} else if (step <= options.arrowGradientLengthPercent2) {
				step = (step - options.arrowGradientLengthPercent1)/(options.arrowGradientLengthPercent2 - options.arrowGradientLengthPercent1);
				color.a = Mathf.Lerp(options.gradientValue1, options.gradientValue2, step);
			} else {
				step = (step - options.arrowGradientLengthPercent1 - options.arrowGradientLengthPercent2)/(1 - options.arrowGradientLengthPercent1 - options.arrowGradientLengthPercent2);
				color.a = Mathf.Lerp(options.gradientValue2, 1, step);
			}
			colors.Add(color);
		}
	}

	private static Battle GetBattle() {
		return Battle.current;
	}

	private void CreateArrowBorder(int topPointsCount, int bottomPointsCount, int tipPointsCount, ArrowData arrowData, List<Vector2> vertexes, List<int> indexes, List<Color> colors) {

		var noArrowTip = topPointsCount + bottomPointsCount == 0;

		var border1 = new List<int>();
		if (topPointsCount > 0) {
			border1.AddRange(Enumerable.Range(0, topPointsCount));
		}
		border1.AddRange(Enumerable.Range(noArrowTip ? 0 : topPointsCount + bottomPointsCount + 1, tipPointsCount));
		if (bottomPointsCount > 0) {
			border1.AddRange(Enumerable.Range(0, bottomPointsCount).Select(x => topPointsCount+bottomPointsCount - x - 1));
		}

		var center = arrowData.to - arrowData.from;

		if (border1.Count < 2) return;

		var normalLines = new List<Line2D>();
		var isHorizontal = Mathf.Abs(arrowData.from.x - arrowData.to.x) < 0.0001f;
		for (int i = 0, cnt = border1.Count; i < cnt; i++) {

			var hasBack = false;
			var hasNext = false;

			var backLine = new Line2D();
			var nextLine = new Line2D();
			backLine.direction = Vector2.zero;
			nextLine.direction = Vector2.zero;

			var p = vertexes[border1[i]];
			var normalLine = new Line2D(p, p);

			if (i < cnt - 1) {
				hasNext = true;
				var index = border1[i + 1];
				nextLine = new Line2D(p, vertexes[index]);
				if (center.x > 0) {
					nextLine.Rotate90DegressAntiClockwise();
				} else {
					nextLine.Rotate90DegressClockwise();
				}
				nextLine.Normalize();
			}

			if (i > 0) {
				hasBack = true;
				backLine = new Line2D(p, vertexes[border1[i-1]]);
				if (center.x > 0) {
					backLine.Rotate90DegressClockwise();
				} else {
					backLine.Rotate90DegressAntiClockwise();
				}
				backLine.Normalize();
			}

			if (hasNext == hasBack) {
				normalLine.direction = (backLine.direction + nextLine.direction)/2f;
				normalLine.Normalize();
			} else if (hasNext) {
				normalLine.direction = nextLine.direction;
			} else {
				normalLine.direction = backLine.direction;
			}

			if (isHorizontal) {
				normalLine.Inverse();
			}
			normalLines.Add(normalLine);
		}

		var borderStartVertexPosition = noArrowTip == false ? border1.Count + 1 : border1.Count;
		int firstForIndex = noArrowTip == false ? 0 : 1;
		for (int i = firstForIndex; i < border1.Count - 1; i++) {
			indexes.Add(border1[i]);
			indexes.Add(border1[i+1]);
			indexes.Add(borderStartVertexPosition + 2);

			indexes.Add(border1[i]);
			indexes.Add(borderStartVertexPosition + 2);
			indexes.Add(borderStartVertexPosition);

			indexes.Add(borderStartVertexPosition);
			indexes.Add(borderStartVertexPosition + 2);
			indexes.Add(borderStartVertexPosition + 3);

			indexes.Add(borderStartVertexPosition);
			indexes.Add(borderStartVertexPosition + 3);
			indexes.Add(borderStartVertexPosition + 1);

			borderStartVertexPosition += 2;
		}

		var arrowStepOptions = GetBattle().parameters.directionArrow;

        var breathableArea = GetBattle().parameters.directionArrow.fillBorderGradientLength;
		var arrowStepGradientFromPlayer = new Line2D(arrowData.from, arrowData.to);
		arrowStepGradientFromPlayer.Normalize();
		arrowStepGradientFromPlayer.origin = arrowStepGradientFromPlayer.GetPoint(50);
		arrowStepGradientFromPlayer.direction = arrowStepGradientFromPlayer.direction * breathableArea;

		var normalLinesCount = normalLines.Count;
		for (var i = firstForIndex; i < normalLinesCount; i++) {
			var normalLine = normalLines[i];
			var oldPoint1 = normalLine.GetPoint(arrowStepOptions.internalBorderWidth);
			vertexes.Add(oldPoint1);
			vertexes.Add(normalLine.GetPoint(arrowStepOptions.internalBorderWidth + arrowStepOptions.externalBorderWidth));

			var color = internalBorderColor;
			color.a = Mathf.Clamp01(arrowStepGradientFromPlayer.GetProjectedPointValue(oldPoint1));
			colors.Add(color);
			colors.Add(externalBorderColor);
		}
	}

	private static Vector2 CreateArrowTip(Vector2 from, Vector2 to, out List<Vector2> topPoints, out List<Vector2> bottomPoints, out List<Vector2> backPoints) {
		var options = GetBattle();
		var lineWidth = options.parameters.directionArrow.arrowTipWidth;
		var arrowHeight = options.parameters.directionArrow.arrowTipHeight;

		var mainLine = new Line2D(from, to);
		mainLine.Normalize();
		 
		var normalLeft = mainLine;
		var normalRight = mainLine;
		normalLeft.Rotate90DegressAntiClockwise();
		normalRight.Rotate90DegressClockwise();

		if (normalLeft.direction.y < 0) {
			normalLeft.ReveseDirection();
			normalRight.ReveseDirection();
		}

		from = to - mainLine.direction * lineWidth;

		normalLeft.origin = from;
		normalRight.origin = from;

		var halfArrowPoint = Vector2.Lerp(from, to, 0.7f);

		var leftArrowPoint = normalLeft.GetPoint(arrowHeight/2);
		var rightArrowPoint = normalRight.GetPoint(arrowHeight/2);

		var ease = Interpolate.Ease(Interpolate.EaseType.Linear);
		topPoints = Interpolate.NewBezier(ease, new[] { leftArrowPoint, halfArrowPoint, to }, 3).ToList();
		bottomPoints = Interpolate.NewBezier(ease, new[] { rightArrowPoint, halfArrowPoint, to }, 3).ToList();
		backPoints = Interpolate.NewBezier(ease, new[] { leftArrowPoint, Vector2.Lerp(from, to, 0.2f), rightArrowPoint }, 3).ToList();
		return from;
	}

	private struct ArrowData
	{
		public Vector2 from;
		public Vector2 to;
		public List<Vector2> topPoints;
		public List<Vector2> bottomPoints;
		public List<Vector2> arrowTipTopPoints;
		public List<Vector2> arrowTipBottomPoints;
		public List<Vector2> arrowTipBackPoints;
	}

	public void ShowArrow(Point from, Point to, Vector2 arrowTargetPosition, bool immediately, ArrowMode arrowMode) {
		StopArrowBreather();
        
		if (from == to) return;
        

		if (to.info.networkId != lastPointId) isPointToShowing = false;
		if (pointTo != to || pointFrom != from) this.HidePathPoints();

		if ((arrowMode & ArrowMode.ShowArrow) != 0) {
			ShowArrow(from.GetPosition(), arrowTargetPosition, immediately, arrowMode);
		}

		lastPointId = to.info.networkId;

		var toPos = to.GetPosition();
		pointToSource.transform.localPosition = new Vector3(toPos.x, toPos.y, toPos.y);

		if ((arrowMode & ArrowMode.ShowPath) != 0) {
			ShowPathPoints(from, to);
		}

		pointFrom = from;
		pointTo = to;

		this.StartArrowBreather();
	}

	public void ShowArrow(Point from, Point to, bool immediately, ArrowMode arrowMode) {
		this.ShowArrow(from, to, to.GetPosition(), immediately, arrowMode);
	}

	public void StartArrowBreather() {
		this.StopArrowBreather();
		if (arrowBreather == null) {
			arrowBreather = new ArrowBreather(this, meshFilter.sharedMesh);
		} else {
			arrowBreather.Init(this, meshFilter.sharedMesh);
		}

		TweenerGlobal.gameTimeInstance.addTween(arrowBreatherTag, 0.2f, 0f, 1f).tag(arrowBreatherTag).onComplete(() => {
			if (arrowBreather != null) this.arrowBreather.Start();
		});
	}

	public void StopArrowBreather() {
		TweenerGlobal.gameTimeInstance.removeTweens(arrowBreatherTag);
		if (this.arrowBreather == null) return;

		this.arrowBreather.Stop();
		this.arrowBreather = null;
	}

	private class ArrowBreather
	{
		private class PointData
		{
			public Vector3 point;
			public int index;
		}

		readonly object tweenerTag = new object();

		private Mesh mesh;

		private DirectionVisualizerComponent directionVisualizerComponent;

		private readonly List<PointData> basePoints = new List<PointData>();
		private readonly List<PointData> tipPoints = new List<PointData>();
		private float arrowLength;

		private const float breaveAmplitude = 20f;
		private float length;
		private bool isStarted;

		public ArrowBreather(DirectionVisualizerComponent directionVisualizerComponent, Mesh mesh)
		{
			this.Init(directionVisualizerComponent, mesh);
		}

		public void Init(DirectionVisualizerComponent directionVisualizerComponent, Mesh mesh)
		{
			ME.WeakReferenceInfo.Register(this);
			this.basePoints.Clear();
			this.tipPoints.Clear();
			if (mesh == null) return;
			this.mesh = mesh;
			this.directionVisualizerComponent = directionVisualizerComponent;
			this.length = (this.directionVisualizerComponent.to - this.directionVisualizerComponent.from).magnitude;
			var battle = DirectionVisualizerComponent.GetBattle();
			this.arrowLength = battle.parameters.directionArrow.arrowTipWidth;

			//arrowTip 과 normalPoints 구분하기
			var reverceLine = new Line2D(this.directionVisualizerComponent.to, this.directionVisualizerComponent.from);
			reverceLine.Normalize();
			var tipBase = reverceLine.GetPoint(this.arrowLength + 5);
			var line = new Line2D(this.directionVisualizerComponent.from, this.directionVisualizerComponent.to);
			var length = line.GetProjectedPointValue(tipBase);

			var vertices = mesh.vertices;
			for (int i = 0; i < vertices.Length; i++) {
				var point = new PointData() {
					point = vertices[i],
					index = i,
				};
					
				var param = line.GetProjectedPointValue(point.point);
				if (param <= length) {
					this.basePoints.Add(point);
				} else {
					this.tipPoints.Add(point);
				}
			}

		}

		public void Start()
		{
			this.Stop();
			this.isStarted = true;

			var battle = DirectionVisualizerComponent.GetBattle();
			var breathPeriod = battle.parameters.directionArrow.breathPeriod;
			var minAmplitude = battle.parameters.directionArrow.minAmplitudeValue;
			var maxAmplitude = battle.parameters.directionArrow.maxAmplitudeValue;
			var defaultValue = 0.5f;
			if (minAmplitude <= 0f && maxAmplitude >= 0f) {
				var newDefaultValue = -(maxAmplitude - minAmplitude) / minAmplitude;
				if (float.IsNaN(newDefaultValue) == false && float.IsInfinity(newDefaultValue) == false) {
					defaultValue = newDefaultValue;
				}
			}
			TweenerGlobal.gameTimeInstance.addTween<object>(tweenerTag, breathPeriod, minAmplitude, maxAmplitude)
			.tag(tweenerTag)
			.reflect()
			.repeat()
			.ease(Ease.InOutSine)
			.setValue(defaultValue)
			.onUpdate((obj, value) => {
				this.RefreshMesh(value);
			});
		}

		public void Stop()
		{
			isStarted = false;
			TweenerGlobal.gameTimeInstance.removeTweens(tweenerTag);
		}

		private void RefreshMesh(float value)
		{
			if (isStarted == false) return;
			if (directionVisualizerComponent == null) return;
			var offset = value * DirectionVisualizerComponent.GetBattle().parameters.directionArrow.breathAmplitude;
			var k = (this.length - this.arrowLength + offset) / (this.length - this.arrowLength);

			var playerPosition = this.directionVisualizerComponent.from;
			var stepPosition = this.directionVisualizerComponent.to;
			var worldPlayerPosition = new Vector3(playerPosition.x, playerPosition.y, 0);
			var worldStepPosition = new Vector3(stepPosition.x, stepPosition.y, 0);

			var rotation = Quaternion.FromToRotation(new Vector3(1, 0, 0), worldStepPosition - worldPlayerPosition);
			var scale = new Vector3(k, 1, 1);
			var startMatrix = Matrix4x4.TRS(worldPlayerPosition, rotation, scale);
			var endMatrix = Matrix4x4.TRS(playerPosition, rotation, Vector3.one).inverse;

            
			var convertingMatrix = startMatrix * endMatrix;

			var vertices = mesh.vertices;
			for (int i = 0; i < basePoints.Count; i++) {
				var point = basePoints[i];
				vertices[point.index] = convertingMatrix.MultiplyPoint3x4(point.point);
			}

			var k2 = (this.arrowLength - offset) / this.arrowLength;

			rotation = Quaternion.FromToRotation(new Vector3(1, 0, 0), worldPlayerPosition - worldStepPosition);
			scale = new Vector3(k2, 1, 1);
			startMatrix = Matrix4x4.TRS(stepPosition, rotation, scale);
			endMatrix = Matrix4x4.TRS(stepPosition, rotation, Vector3.one).inverse;
			convertingMatrix = startMatrix * endMatrix;
			for (int i = 0; i < tipPoints.Count; i++) {
				var point = tipPoints[i];
				vertices[point.index] = convertingMatrix.MultiplyPoint3x4(point.point);
			}

			mesh.vertices = vertices;
		}
	}

	private bool isInited;
	private bool isPointToShowing;
	private object directionTag;

	private Vector2 from;
	private Vector2 to;
	private int lastPointId = -1;

	readonly object arrowBreatherTag = new object();
	readonly object arrowAnimationTag = new object();

	public SpriteRenderer pathPoint;

	public MeshFilter meshFilter;

	private void ShowPathPoints(Point from, Point to) {
		//이미 같은 포인트를 보여주는 상태라면 진행 멈추기
		if (pathPointsVisualizers.Count > 0) {
			var viz = pathPointsVisualizers[pathPointsVisualizers.Count - 1];
			if (viz.isHiding == false && viz.isHidden == false && viz.from == from && viz.to == to) {
				return;
			}
		}

		this.HidePathPoints();

		var visualizer = new PathPointsVisualizer(
			transform.parent,
			pathPoint,
			from, to,
			options
		);
		pathPointsVisualizers.Add(visualizer);
	}

	private void HidePathPoints(bool immediate = false, Action callback = null) {
		if (pathPointsVisualizers.Count == 0) {
			if (callback != null) callback();
			return;
		}

		var visualizersToRemove = pathPointsVisualizers.Where(x => x.isHidden == false && x.isHiding == false).ToList();
		foreach (var viz in visualizersToRemove) {
			viz.Hide(immediate, (visualizer) => {
				pathPointsVisualizers.Remove(visualizer);
			});
			if (pathPointsVisualizers.Any() == false) {
				if (callback != null) callback();
			}
		}
	}

	/// <param name="from"> 출발지 </param>
	/// <param name="to"> 목적지 </param>
	/// <param name="completeCallback"> 연출 끝난 콜백 </param>
	public void ShowArrowAnimated(Point from, Point to, Action completeCallback = null) {
		if (from == null || to == null || from == to) return;
		if (Battle.current == null || Battle.current.status != Battle.Status.Started) {
			return;
		}

		var fromPosition = from.GetPosition();
		var toPosition = to.GetPosition();

		var line = new Line2D(fromPosition, toPosition);
		line.Normalize();
		var tipStartPoint = line.GetPoint(5f);

		TweenerGlobal.gameTimeInstance.removeTweens(arrowAnimationTag);
		TweenerGlobal.gameTimeInstance.addTween(this, 0.1f, 0f, 1f).tag(arrowAnimationTag)
			.onUpdate((obj, value) => {
				ShowArrow(from.GetPosition(), Vector2.Lerp(tipStartPoint, to.GetPosition(), value), false, ArrowMode.ShowArrow);
			})
			.onComplete((obj) => {
				TweenerGlobal.gameTimeInstance.addTween(this, 0.5f, 0, 1).tag(arrowAnimationTag).onComplete((obj1) => {
					this.HideArrow(false);
					if (completeCallback != null) completeCallback();
				});
			});
	}

	public void HideArrow(bool immediately) {
		this.HidePathPoints(immediately);

		this.StopArrowBreather();

		pointFrom = null;
		pointTo = null;
		
		lastPointId = -1;
		isInited = false;

		if (TweenerGlobal.gameTimeInstance == null || Battle.current == null) {
			HideAndRecycle();
			return;
		}

		TweenerGlobal.gameTimeInstance.removeTweens(pointToSource);

		if (immediately || meshFilter.sharedMesh == null) {
			SetAlpha(pointToSource, 0);
			HideAndRecycle();
		} else {
			TweenerGlobal.gameTimeInstance.addTweenScaleXY(pointToSource.transform, options.pathFadeDuration, Vector3.zero).tag(pointToSource)
				.ease(Ease.OutElastic)
				.onComplete(() => {
					HideAndRecycle();
				});

			var prevValue = 1f;
			TweenerGlobal.gameTimeInstance.addTween<Transform>(transform, options.pathFadeDuration, 1f, 0f)
				.tag(this)
				.onUpdate((obj, value) => {
					if (Battle.current == null) return;
					if (meshFilter == null || meshFilter.sharedMesh == null) return;
					if (meshFilter.sharedMesh.vertexCount != meshColors.Count) return;

					var delta = prevValue - value;
					prevValue = value;
					for (int i = 0; i < meshColors.Count; i++)
					{
							var color = meshColors[i];
							color = new Color(color.r, color.g, color.b, Mathf.Clamp01(color.a - delta));
							meshColors[i] = color;
					}
					meshFilter.sharedMesh.SetColors(meshColors);
				});
		}
		directionTag = null;
	}

	private void ClearMesh() {
		if (meshFilter == null) return;
		if (meshFilter.sharedMesh != null) meshFilter.sharedMesh.Clear();
		StopArrowBreather();
	}


	private void HideAndRecycle() {
		StopArrowBreather();

		ClearMesh();

		TweenerGlobal.gameTimeInstance.removeTweens(this);
		TweenerGlobal.gameTimeInstance.removeTweens(pointToSource);
		this.Recycle();
	}

	private void UpdatePointToView(bool show, bool immediately) {
		if (show == isPointToShowing) return;

		isPointToShowing = show;

		if (isPointToShowing == false) lastPointId = -1;

		TweenerGlobal.gameTimeInstance.removeTweens(pointToSource);
		if (isPointToShowing) {
			if (immediately) {
				SetAlpha(pointToSource, 1);
			} else {
				SetAlpha(pointToSource, 0);
				//scaleUp, fadein
				TweenerGlobal.gameTimeInstance.addTweenAlpha(pointToSource, options.pathFadeDuration, 0f, 1f).tag(pointToSource);
				TweenerGlobal.gameTimeInstance.addTweenScaleXY(pointToSource.transform, options.pathFadeDuration, new Vector3(options.pointSelectorScale, options.pointSelectorScale, options.pointSelectorScale)).tag(pointToSource).ease(Ease.OutBounce);
			}
		} else {
			if (immediately) {
				SetAlpha(pointToSource, 0);
			} else {
				//scaleDown, fadeout
				TweenerGlobal.gameTimeInstance.addTweenScaleXY(pointToSource.transform, options.pathFadeDuration, Vector3.zero).tag(pointToSource).ease(Ease.OutElastic);
				TweenerGlobal.gameTimeInstance.addTweenAlpha(pointToSource, options.pathFadeDuration, 1f, 0f).tag(pointToSource);
			}
		}
	}




	void Init(bool immediately) {
		if (isInited) return;

        
        

		var arrowStepOptions = GetBattle().parameters.directionArrow;
		var playerColor = owner != null ? owner.info.color : GetBattle().players.me.info.color;
		var arrowStepOption = arrowStepOptions.colors.FirstOrDefault(x => x.playerColor == playerColor);

        
		if (arrowStepOption != null) {
			this.arrowColor = arrowStepOption.arrowColor;
			this.internalBorderColor = arrowStepOption.internalBorderColor;
			this.externalBorderColor = arrowStepOption.externalBorderColor;
		}

        
		//target selector
		TweenerGlobal.gameTimeInstance.removeTweens(pointToSource);

		SetAlpha(pointToSource, 0);
		pointToSource.transform.localScale = Vector3.zero;
		if (immediately) {
			pointToSource.transform.localScale = new Vector3(options.pointSelectorScale, options.pointSelectorScale, options.pointSelectorScale);
		}

		TweenerGlobal.gameTimeInstance.removeTweens(this);
		TweenerGlobal.gameTimeInstance.addTween<Transform>(pointToSource.transform, options.selectionRotationDuration, 0f, 1f).tag(this).repeat().onUpdate(
			(selector, value) => {
				if (selector != null) selector.localEulerAngles = Vector3.Lerp(new Vector3(60, 0, 0), new Vector3(60, 0, -360), value);
			}
		);

		directionTag = new object();
		isInited = true;
	}

	private Color arrowColor;
	private Color internalBorderColor;
	private Color externalBorderColor;


#region Burn out Prepare

	public static void SetAlpha(SpriteRenderer spriteRenderer, float alpha) {
		var color = spriteRenderer.color;
		color.a = alpha;
		spriteRenderer.color = color;
	}

	public static void SetAlpha(UnityEngine.UI.Image image, float alpha) {
		var color = image.color;
		color.a = alpha;
		image.color = color;
	}
#endregion

	public Player owner;

	private ArrowBreather arrowBreather;

	private class PathPointsVisualizer
	{
		private readonly SpriteRenderer sourceSpriteRenderer;
		private int pointsTargetCount;
		public Point from { get; private set; }
		public Point to { get; private set; }
		private readonly BRINOLIO.Gameplay.Modules.Routes.Module.Route route;
		private readonly bool direction;
		private float pointDistance;
		private readonly float pathPointAppearInterval;
		private readonly float fadeoutDuration;
		private readonly Transform parentTransform;
		private readonly List<SpriteRenderer> points = new List<SpriteRenderer>();
		private readonly object appearTweenerTag = new object();
		private readonly object disappearTweenerTag = new object();
		private readonly float pathAppearDelay;

		public PathPointsVisualizer(Transform parentTransform, SpriteRenderer sourceSpriteRenderer, Point from, Point to,
			BRINOLIO.Database.BattleParametersInfo.RouteVisualizer options) {
			pathAppearDelay = options.pathAppearDelay;
			this.parentTransform = parentTransform;
			this.sourceSpriteRenderer = sourceSpriteRenderer;
			pathPointAppearInterval = options.pathPointAppearInterval;
			fadeoutDuration = options.pathFadeDuration;
			pointDistance = options.pathPointDistance;
			this.from = from;
			this.to = to;
			route = DirectionVisualizerComponent.GetBattle().routes.Find(this.from.info as BRINOLIO.Gameplay.Modules.Gameplay.PointInfo, this.to.info as BRINOLIO.Gameplay.Modules.Gameplay.PointInfo, out direction);
			Show();
		}

		public bool isHiding { get; private set; }
		public bool isHidden { get; private set; }

		private void Show() {
			if (route == null || sourceSpriteRenderer == null) {
				isHidden = true; //아예 제거함.
				return;
			}
			//일단 포인트의 갯수를 최대한 채운다.
			var length = route.spline.subSplines[0].length;
			pointsTargetCount = (int) (length / pointDistance);
			pointsTargetCount = Mathf.Max(pointsTargetCount, 2);
			pointDistance = length / pointsTargetCount;

			var deltaProgress = 1f / pointsTargetCount;
			var appearDuration = pointsTargetCount * pathPointAppearInterval;

			TweenerGlobal.gameTimeInstance.removeTweens(appearTweenerTag);
			TweenerGlobal.gameTimeInstance.addTween<PathPointsVisualizer>(this, pathAppearDelay, 0, 0)
				.tag(appearTweenerTag)
				.onComplete(() => {
					TweenerGlobal.gameTimeInstance.addTween(appearTweenerTag, appearDuration, 0, 1)
						.onUpdate((obj, progress) => {
							if (isHidden || isHiding) return;
							var neededLength = Mathf.FloorToInt(progress / deltaProgress);
							for (int i = points.Count; i <= neededLength; i++) {
								var relativeDistance = length * deltaProgress * i;
								var point = route.spline.InterpolateByDistance(relativeDistance, progress, 0, direction, false);
								var pathPoint = sourceSpriteRenderer.Spawn();
								pathPoint.color = Color.white;
								var go = pathPoint.gameObject;
								go.transform.SetParent(parentTransform);
								go.transform.localPosition = point;
								go.SetActive(true);
								points.Add(pathPoint);
							}
						}).tag(appearTweenerTag);
				});
		}

		public void Hide(bool immediatly, Action<PathPointsVisualizer> callback) {
            

			TweenerGlobal.gameTimeInstance.removeTweens(appearTweenerTag);
			if (immediatly) {
				TweenerGlobal.gameTimeInstance.removeTweens(disappearTweenerTag);

				isHidden = true;
				var windowTransform = DirectionVisualizerComponent.GetBattle().GetRoot().GetWindow().transform;
				for (var index = 0; index < points.Count; index++) {
					var spriteRenderer = points[index];
					spriteRenderer.transform.SetParent(windowTransform);
					spriteRenderer.Recycle();
				}
				points.Clear();
				if (callback != null) callback(this);
			} else {
				isHiding = true;
				TweenerGlobal.gameTimeInstance.addTween(this, fadeoutDuration, 1f, 0f)
					.onUpdate((obj, value) => {
						foreach (var pathPoint in this.points) {
							var color = pathPoint.color;
							color.a = value;
							pathPoint.color = color;
						}
					})
					.onComplete(() => Hide(true, callback))
					.tag(disappearTweenerTag);
			}
		}
	}

	public void Unload() {
		StopArrowBreather();

		this.HidePathPoints(immediate: true);

		TweenerGlobal.gameTimeInstance.removeTweens(arrowAnimationTag);
		TweenerGlobal.gameTimeInstance.removeTweens(directionTag);

		pathPoint.ClearPool();
	}

	public void InitFromSource(DirectionVisualizerComponent directionVisualizerSource) {
		this.pathPoint = directionVisualizerSource.pathPoint;
		this.pathPoint.CreatePool(30, GetBattle().GetRoot().GetWindow().transform);
	}
}
