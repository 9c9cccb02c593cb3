namespace BRINOLIO.MapEditor
{
#if UNITY_EDITOR
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Extensions;
	using Gameplay;
	using Gameplay.Modules.Routes;
	using UI.EditorTools.Components;
	using UI.EditorTools.EditorHUD;
	using UI.Gameplay.Gameplay;
	using UnityEngine;
	using UnityEngine.Extensions;
	using UnityEngine.UI.Windows;
	using Database;
	using ME;
	using Tools;

    [ExecuteInEditMode]
    public class SplineVisualizer : MonoBehaviour
    {
        public SplinePointVisualizer pointSource;

        public List<SplinePointVisualizer> list = new List<SplinePointVisualizer>();

        public Spline spline;
        
	    public bool[] drawIndexes = new []{ true, true, true, true, true, true, true, true };
        
        private Database.Map.MapRoutesModule.SplineRouteInfo routeInfo;

        private Battle battle => Battle.current;

        private WindowBase gameplayWindow;

        public void Init(Battle battle, WindowBase gameplayWindow, MapBaseInfo map, Database.Map.MapRoutesModule.SplineRouteInfo routeInfo, Spline spline)
        {
            this.gameplayWindow = gameplayWindow;
            this.spline = spline;
            this.routeInfo = routeInfo;
            gameObject.SetActive(false);
            this.Setup();
        }

        public Database.Map.MapRoutesModule.SplineRouteInfo GetRouteInfo()
        {
            return this.routeInfo;
        }
        
        [ContextMenu("Setup")]
        public void Setup()
        {
            foreach (var item in this.list) {
                item.Recycle();
            }
            this.list.Clear();
            foreach (var point in this.spline.points) {
                var spawned = this.pointSource.Spawn();
                spawned.SetParent(this.transform, true, true);
                spawned.SetTransformAs();
                spawned.transform.position = point;
                spawned.Init(this);
                this.list.Add(spawned);
            }

            this.spline.SetPoints(this.spline.points, this.spline.offsets, this.spline.zoneFlags, this.spline.slowdownCoefficients);
        }

        public void UpdatePosition(SplinePointVisualizer point)
        {
            var pos = point.transform.position;
            var idx = this.list.IndexOf(point);
            if (idx >= 0) {
                this.spline.points[idx] = pos;
                this.spline.SetPoints(this.spline.points, this.spline.offsets, this.spline.zoneFlags, this.spline.slowdownCoefficients);
                this.spline.Recalculate();
                this.Save();
            }
        }

        public void Save()
        {
            this.routeInfo.points.Clear();
            for (var i = 0; i < this.spline.points.Length; ++i) {
                var point = new Database.Map.MapRoutesModule.SplineRouteInfo.SplinePointInfo();
                point.position = this.spline.points[i];
                point.zoneFlags = this.spline.zoneFlags[i];
                point.slowdownCoefficient = this.spline.slowdownCoefficients[i];
                point.offset = new Spline.Offset(this.spline.offsets[i]);
                this.routeInfo.points.Add(point);
            }

            this.routeInfo.SetTowersCoverage(this.spline.towerCoverages);
        }

        public void OnDrawGizmosSelected()
        {
            this.OnDrawGizmos_INTERNAL(true);
        }

        public void OnDrawGizmos()
        {
            this.OnDrawGizmos_INTERNAL(false);
        }

        public void OnDrawGizmos_INTERNAL(bool selected)
        {

        }
        
        public void DrawLine(Vector2 from, Vector2 to)
        {
            Gizmos.DrawLine(from, to);
        }

        public void DrawGUI(Vector2 offset)
        {
            int subSplineIndex = 0;
            float drawedDistance = 0f;
            bool isLoop = true;
            Vector2 prevPoint = Vector2.zero;

            var editor = battle.GetRoot().GetWindow<GameplayScreen>().editor;
            var switchDrawStepFlag = editor.GetLayoutComponent<SplineComponent>().switchDrawStepFlag;
            var drawStep = editor.splineDrawStep;
            
            GUIExt.GLBeginDrawLines();
            if (switchDrawStepFlag) {
                for (subSplineIndex = 0; subSplineIndex < 8; ++subSplineIndex) {
                    if (!this.drawIndexes[subSplineIndex]) continue;
                    var point = spline.InterpolateByDistance(drawedDistance, 0f, subSplineIndex, isLoop);
                    if (drawedDistance > 0) {
                        GUIExt.GLDrawLine(ScreenToGUIPoint(point + offset, gameplayWindow), ScreenToGUIPoint(prevPoint + offset, gameplayWindow));
                    }
                    prevPoint = point;
                    var points = spline.subSplines[subSplineIndex].points;
                    for (int i = 0; i < points.Length - 1; ++i) {
                        GUIExt.GLDrawLine(ScreenToGUIPoint(points[i] + offset, gameplayWindow), ScreenToGUIPoint(points[i + 1] + offset, gameplayWindow));
                    }
                }
            } else {
                for (subSplineIndex = 0; subSplineIndex < 8; ++subSplineIndex) {
                    if (!this.drawIndexes[subSplineIndex]) continue;
                    drawedDistance = 0f;
                    while (drawedDistance <= spline.subSplines[subSplineIndex].length) {
                        var point = spline.InterpolateByDistance(drawedDistance, 0f, subSplineIndex, isLoop);
                        if (drawedDistance > 0) {
                            GUIExt.GLDrawLine(ScreenToGUIPoint(point + offset, gameplayWindow), ScreenToGUIPoint(prevPoint + offset, gameplayWindow));
                        }
                        prevPoint = point;
                        drawedDistance += drawStep;
                    }
                }
            }
		    GUIExt.GLEndDrawLines();
        }

        internal static Vector2 ScreenToGUIPoint(Vector2 point, WindowBase gameplayWindow)
        {
            var scaling = Screen.height / 1536f;
            var sizeMultiplier = new Vector2(scaling, -scaling);
            var halfScreen = new Vector2(Screen.width, Screen.height) * 0.5f;
            var scrollPoint = new Vector2(point.x * sizeMultiplier.x, point.y * sizeMultiplier.y);
            Vector2 screenPoint = scrollPoint + halfScreen;
            var toWindow = (Battle.current == null || Battle.current.HasMode(Battle.Mode.Editor)) ? (UI.Container)(gameplayWindow as GameplayScreen).editor : (gameplayWindow as GameplayScreen).GetHUD();
            screenPoint = WindowSystem.ConvertPoint(screenPoint, gameplayWindow, toWindow, true);
            return screenPoint;
        }

        public class GUILine
        {
            public static Texture2D lineTex;
            public static float width = 1f;
            public static void Draw(Vector2 pointA, Vector2 pointB)
            {
                var matrix = GUI.matrix;
                if (lineTex == null)
                    lineTex = new Texture2D(1, 1);
                var angl = Vector3.Angle((pointB - pointA), Vector2.right);
                if (pointA.y > pointB.y)
                    angl = -angl;
                GUIUtility.RotateAroundPivot(angl, pointA);
                GUI.DrawTexture(new Rect(pointA.x, pointA.y, (pointA - pointB).magnitude, width), lineTex);
                GUI.matrix = matrix;
            }
        }
    }

    [ExecuteInEditMode]
    public class ZonePointVisualizer : MonoBehaviour
    {
        private ZoneVisualizer zoneVisualizer;

        private Vector3 prevPosition;

        public void Init(ZoneVisualizer zoneVisualizer)
        {
            this.zoneVisualizer = zoneVisualizer;
        }

        public void LateUpdate()
        {
            if (this.zoneVisualizer == null) return;
            if (this.prevPosition != this.transform.localPosition) {
                this.zoneVisualizer.UpdatePosition(this);
                prevPosition = transform.localPosition;
            }
        }
    }

    [ExecuteInEditMode]
    public class ZoneVisualizer : MonoBehaviour
    {
        private MapBaseInfo map;

        public Vector3[] screenPoints;
        
        private Database.Map.MapZonesModule.ZoneInfo zoneInfo;
        
        public Vector2[] points { get { return this.zoneInfo.points; } set { this.zoneInfo.points = value; } }
        
        private Battle battle => Battle.current;

        private readonly Color color = new Color(0.5f, 1f, 0.5f, 0.5f);

        public Database.Map.ZoneType zoneType { get { return this.zoneInfo.zoneType; } set { this.zoneInfo.zoneType = value; } }

        public float slowdownCoefficient { get { return this.zoneInfo.slowdownValue; } set { this.zoneInfo.slowdownValue = value; } }

        public int index { get { return (this.zoneInfo == null || this.map == null) ? -1 : map.zones.list.IndexOf(this.zoneInfo); } }

        public void Init(Battle battle, MapBaseInfo map, Database.Map.MapZonesModule.ZoneInfo zoneInfo)
        {
            this.map = map;
            this.zoneInfo = zoneInfo;
        }

        public void Draw()
        {
            
        }

        public void Invalidate()
        {
            this.screenPoints = this.points.Select(x => WindowSystem.ConvertPointWindowToGLScreen(x, this.battle.GetRoot().GetWindow<GameplayScreen>().editor)).ToArray();
        }

        public void Save()
        {
            
        }

        public Vector2 averagePoint
        {
            get
            {
                if (this.points == null || this.points.Length == 0) return Vector2.zero;
                Vector2 averagePoint = Vector2.zero;
                for (int i = 0; i < this.points.Length; ++i) averagePoint += this.points[i];
                averagePoint /= this.points.Length;
                return averagePoint;
            }
        }

        public void UpdatePosition(ZonePointVisualizer point)
        {
            if (this.points == null || this.points.Length == 0) return;
            Vector2 newPosition = point.transform.position.XY();
            Vector2 averagePoint = this.averagePoint;
            Vector2 delta = newPosition - averagePoint;
            for (int i = 0; i < this.points.Length; ++i) this.points[i] += delta;
            this.Invalidate();
            this.Save();
        }
        
        public void OnDrag(Vector2 delta)
        {
            if (this.points == null || this.points.Length == 0) return;
            for (int i = 0; i < this.points.Length; ++i)
            {
                this.points[i] += delta;
            }
            this.Invalidate();
            this.Save();
        }

        public void MovePoint(int pointIndex, Vector2 delta)
        {
            if (this.points == null) return;
            if (pointIndex < 0 || pointIndex >= this.points.Length) return;
            this.points[pointIndex] += delta;
            this.Invalidate();
            this.Save();
        }

        public void SetPointPosition(int pointIndex, Vector2 position)
        {
            if (this.points == null) return;
            if (pointIndex < 0 || pointIndex >= this.points.Length) return;
            this.points[pointIndex] = new Vector3(position.x, position.y, 0f);
            this.Invalidate();
            this.Save();
        }

        public void SetPosition(Vector2 anchoredPosition)
        {
            if (this.points == null || this.points.Length == 0) return;
            var averagePoint = anchoredPosition;
            Vector2 currentAveragePoint = this.averagePoint;
            Vector2 delta = averagePoint - currentAveragePoint;
            for (int i = 0; i < this.points.Length; ++i)
            {
                this.points[i] += delta;
            }
            this.Invalidate();
            this.Save();
        }

        public bool IsPointInside(Vector2 position)
        {
            var p1 = this.points[0];
            for (int i = 1; i < this.points.Length - 1; ++i) {
                if (BRINOLIO.Math.IsPointInsideTriangle(position, p1, this.points[i], this.points[i + 1])) {
                    return true;
                }
            }
            return false;
        }

        public void Remove()
        {
            this.map.zones.Remove(this.zoneInfo);
            this.Recycle();
            this.Save();
        }

        public void AddPoint()
        {
            Vector2 newPoint = (points[0] + points[points.Length - 1]) / 2f;
        
            var newPoints = new Vector2[points.Length + 1];
            Array.Copy(points, newPoints, points.Length);
            newPoints[points.Length] = newPoint;
        
            points = newPoints;
            this.Invalidate();
            this.Save();
        }

        public void RemovePoint()
        {
            if (this.points.Length <= 3) return;
            var newPoints = new Vector2[this.points.Length - 1];
            Array.Copy(this.points, newPoints, this.points.Length - 1);
            this.points = newPoints;
            this.Invalidate();
            this.Save();
        }
    }
#endif
}
