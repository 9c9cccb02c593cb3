/*
 * Editor panel for viewing and editing the auto-skill splines held in the battle map's
 * environment. Init caches the battle's AutoSkills and wires the nested Selected panel.
 * ShowComponents then rebuilds, from scratch, one SkillsSpline renderer per spline and one
 * draggable control point per spline point, and HideComponents recycles them. The buttons act on
 * the spline picked by selectedIdx and the point picked by selectedSplinePoint, change the data
 * lists directly and then rebuild the view. Dragging a point writes its new position into both the
 * data spline and that spline's renderer, and OnGUI draws the renderers.
 */
using BRINOLIO.Database.Map;
using BRINOLIO.Gameplay.Modules.Environment;
using BRINOLIO.UI.EditorTools.EditorHUD;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Extensions;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using Windows = UnityEngine.UI.Windows;

namespace BRINOLIO.UI.EditorTools.Components
{
    using BRINOLIO.UI;
    using BRINOLIO.Gameplay;

    public class AutoSkillsComponent : WindowComponent
    {
        /// <summary>
        /// Sub-panel bound to one SkillSpline for editing its loop flag, velocity, emit period and
        /// type. Its controls are resolved from linker components in Init and do nothing until Show
        /// passes a non-null spline.
        /// </summary>
        [Serializable]
        public class Selected
        {
            public LinkerComponent loopCheckerLink;
            public LinkerComponent loopVelocityValueLink;
            public LinkerComponent emitPeriodValueLink;
            public LinkerComponent typeLink;
            public LinkerComponent applyButtonLink;
            
            /// <summary>
            /// Resolved from the links above in Init, so Init must run before Show or any of the
            /// callbacks.
            /// </summary>
            private ToggleComponent loopChecker;
            private InputFieldComponent loopVelocityValue;
            private InputFieldComponent emitPeriodValue;
            private PopupComponent type;
            private ButtonComponent applyButton;
            
            private Battle battle;
            private AutoSkillsComponent autoSkillsComponent;
            /// <summary>
            /// The spline being edited; while it is null every handler returns without changing
            /// anything.
            /// </summary>
            private AutoSkills.SkillSpline skillSpline;
            
            public void Init(AutoSkillsComponent root, Battle battle)
            {
                this.autoSkillsComponent = root;
                this.battle = battle;
                
                this.loopCheckerLink.Get(ref loopChecker);
                this.loopVelocityValueLink.Get(ref loopVelocityValue);
                this.emitPeriodValueLink.Get(ref emitPeriodValue);
                this.applyButtonLink.Get(ref applyButton);
                this.typeLink.Get(ref type);
                
                // Adds a single toggle item so that index 0, used by Show, refers to the loop
                // flag.
                loopChecker.AddItem<ToggleItemComponent>(true).SetText("Loop");
                applyButton.SetText("Apply");
                loopChecker.SetCallback(OnLoopValueChanged);
                applyButton.SetCallback(OnApply);
                // Popup items follow the order Enum.GetValues returns, and OnTypeChanged casts the
                // selected index straight back to SkillType, so this relies on the enum values
                // matching their positions.
                var typeValues = Enum.GetValues(typeof(AutoSkills.SkillSpline.SkillType));
                type.SetItems(typeValues.Length, (ButtonComponent button,int index) =>
                {
                    button.SetText(typeValues.GetValue(index).ToString());
                });
                type.SetCallback(OnTypeChanged);
            }

            private void OnTypeChanged()
            {
                if (this.skillSpline == null)
                {
                    return;
                }
                this.skillSpline.skillType = (AutoSkills.SkillSpline.SkillType) this.type.GetSelectedIndex();
            }

            /// <summary>
            /// Writes the flag, has the root recalculate the matching renderer, then rebuilds every
            /// renderer and control point.
            /// </summary>
            private void OnLoopValueChanged(bool value)
            {
                if (this.skillSpline == null)
                {
                    return;
                }
                this.skillSpline.loop = value;
                this.autoSkillsComponent.OnLoopChanged(this.skillSpline);
                this.autoSkillsComponent.ShowComponents();
            }
            
            /// <summary>
            /// Each field is parsed on its own with current-culture float parsing, and text that
            /// does not parse or is negative leaves that value unchanged. For example, velocity
            /// "-2" is ignored while period "0.5" is still applied.
            /// </summary>
            private void OnApply()
            {
                if (this.skillSpline == null)
                {
                    return;
                }
                if (float.TryParse(this.loopVelocityValue.GetText(), out var velocityValue) && velocityValue >= 0)
                {
                    this.skillSpline.velocity = velocityValue;
                }
                if (float.TryParse(this.emitPeriodValue.GetText(), out var periodValue) && periodValue >= 0)
                {
                    this.skillSpline.emitPeriod = periodValue;
                }
            }

            /// <summary>
            /// The spline is stored even when null, which turns the later handlers into no-ops; a
            /// non-null spline refreshes every control from its values.
            /// </summary>
            public void Show(AutoSkills.SkillSpline skillSpline)
            {
                this.skillSpline = skillSpline;
                if (skillSpline == null)
                {
                    return;
                }
                loopChecker.Select(0, this.skillSpline.loop);
                loopVelocityValue.SetText(this.skillSpline.velocity.ToString());
                this.emitPeriodValue.SetText(this.skillSpline.emitPeriod.ToString());
                this.type.Select((int)skillSpline.skillType, true);
            }
        }
        
        /// <summary>
        /// Control point widgets for each spline, at the same index as autoSkills.skillSplines;
        /// rebuilt by ShowComponents.
        /// </summary>
        private readonly List<List<ControlPointComponent>> splinePoints = new List<List<ControlPointComponent>>();
        
        /// <summary>
        /// Renderers at the same index as skillSplines; OnGUI draws them and the drag handlers edit
        /// their points.
        /// </summary>
        private readonly List<SkillsSpline> splines = new List<SkillsSpline>();

        public Transform container;
        public ButtonComponent addSplineButton;
        public ButtonComponent removeSplineButton;
        public ButtonComponent addSplinePointButton;
        public ButtonComponent removeSplinePointButton;
        public ButtonComponent openCloseSplineButton;
        public ControlPointComponent splinePointSource;
        /// <summary>
        /// Index of the point last dragged in the selected spline, or -1 for none; it is reset
        /// whenever the selected spline changes.
        /// </summary>
        private int selectedSplinePoint = -1;
        
        private Battle battle;
        private AutoSkills autoSkills;
        public Selected selected = new Selected();
        public GameObject selectedContainer;
        
        private int _selectedIdx = -1;

        /// <summary>
        /// Setting the same value does nothing. A negative value disables the spline-editing
        /// buttons and hides the Selected panel. A non-negative value enables them and binds the
        /// panel to that spline, so it must be a valid index into skillSplines.
        /// </summary>
        public int selectedIdx
        {
            get { return this._selectedIdx; }
            set
            {
                if (this._selectedIdx == value)
                {
                    return;
                }
                this._selectedIdx = value;
                if (this._selectedIdx < 0)
                {
                    DisableButtons();
                }
                else
                {
                    EnableButtons();
                    selected.Show(this.autoSkills.skillSplines[value]);
                }
                selectedSplinePoint = -1;
            }
        }

        private void DisableButtons()
        {
            removeSplineButton.SetDisabled();
            addSplinePointButton.SetDisabled();
            removeSplinePointButton.SetDisabled();
            openCloseSplineButton.SetDisabled();
            
            selectedContainer.SetActive(false);
        }

        private void EnableButtons()
        {
            removeSplineButton.SetEnabled();
            addSplinePointButton.SetEnabled();
            removeSplinePointButton.SetEnabled();
            openCloseSplineButton.SetEnabled();
            
            selectedContainer.SetActive(true);
        }

        /// <summary>
        /// Must run before the component is shown, because the other methods read battle and
        /// autoSkills.
        /// </summary>
        public void Init(Battle battle)
        {
            this.battle = battle;
            this.autoSkills = this.battle.map.environment.autoSkills;
            this.selected.Init(this, this.battle);
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();
            addSplineButton.SetEnabled();
            // The setter ignores a value that is already -1, so DisableButtons is called
            // explicitly to make sure the disabled state holds.
            selectedIdx = -1;
            DisableButtons();
        }
        /// <summary>
        /// Control points are built once showing ends, and OnHideBegin recycles them.
        /// </summary>
        public override void OnShowEnd()
        {
            base.OnShowEnd();
            ShowComponents();
        }

        public override void OnHideBegin()
        {
            base.OnHideBegin();
            HideComponents();
        }

        /// <summary>
        /// A new spline starts with one point at the origin, and the selection is cleared before
        /// the view is rebuilt.
        /// </summary>
        public void AddSpline()
        {
            var spline = new AutoSkills.SkillSpline
            {
                points = new List<Vector2> { Vector2.zero }
            };
            this.autoSkills.skillSplines.Add(spline);
            selectedIdx = -1;
            ShowComponents();
        }

        /// <summary>
        /// Removing a spline shifts the indexes after it, so the selection is cleared and the whole
        /// view is rebuilt to keep the per-spline lists aligned.
        /// </summary>
        public void RemoveSpline()
        {
            if (this.selectedIdx < 0 || this.selectedIdx >= this.autoSkills.skillSplines.Count)
            {
                return;
            }
            this.autoSkills.skillSplines.RemoveAt(this.selectedIdx);
            selectedIdx = -1;
            ShowComponents();
        }

        public void AddSplinePoint()
        {
            if (this.selectedIdx < 0 || this.selectedIdx >= this.autoSkills.skillSplines.Count)
            {
                return;
            }

            var spline = this.autoSkills.skillSplines[this.selectedIdx];
            
            // With no point chosen, or with the first or last point chosen, a point is appended at
            // the origin. Otherwise the midpoint is inserted after the chosen point. For example,
            // points (0,0),(4,2),(8,0) with point 1 chosen insert (6,1) at index 2.
            if (this.selectedSplinePoint <= 0 || this.selectedSplinePoint >= spline.points.Count - 1)
            {
                spline.points.Add(Vector2.zero);
            }
            else
            {
                var current = spline.points[this.selectedSplinePoint];
                var next = spline.points[this.selectedSplinePoint + 1];
                var avg = (current + next) / 2;
                spline.points.Insert(this.selectedSplinePoint + 1, avg);
            }
            
            ShowComponents();
        }

        public void RemoveSplinePoint()
        {
            if (this.selectedIdx < 0 || this.selectedIdx >= this.autoSkills.skillSplines.Count)
            {
                return;
            }
            var spline = this.autoSkills.skillSplines[this.selectedIdx];
            // Point 0 can never be removed, so a spline keeps at least one point. The upper bound
            // also catches an index left over from an earlier removal.
            if (this.selectedSplinePoint <= 0 || this.selectedSplinePoint >= spline.points.Count)
            {
                return;
            }
            spline.points.RemoveAt(this.selectedSplinePoint);
            ShowComponents();
        }

        /// <summary>
        /// Flips the loop flag and rebuilds the renderers, which read it through SetPoints.
        /// </summary>
        public void OpenCloseSpline()
        {
            if (this.selectedIdx < 0 || this.selectedIdx >= this.autoSkills.skillSplines.Count)
            {
                return;
            }
            var spline = this.autoSkills.skillSplines[this.selectedIdx];
            spline.loop = !spline.loop;
            ShowComponents();
        }

        /// <summary>
        /// Unregisters and recycles every spawned control point, then empties both lists, so OnGUI
        /// draws nothing until the next rebuild.
        /// </summary>
        public void HideComponents()
        {
            foreach (var pointList in splinePoints)
            {
                foreach (var componentPoint in pointList)
                {
                    this.UnregisterSubComponent(componentPoint);
                    componentPoint.Recycle();
                }
            }

            this.splinePoints.Clear();
            this.splines.Clear();
        }

        public void ShowComponents()
        {
            // Clearing first keeps repeated calls from stacking duplicate points.
            HideComponents();

            var editorScreen = this.battle.GetRoot().GetWindow<BRINOLIO.UI.Gameplay.Gameplay.GameplayScreen>().editor;
            // Without an editor on the gameplay screen the view stays empty after the clear above.
            if (editorScreen == null)
            {
                return;
            }

            for (int i = 0; i < this.autoSkills.skillSplines.Count; ++i)
            {
                var skillSpline = this.autoSkills.skillSplines[i];
                var spline = new SkillsSpline();
                // The renderer gets its own array copy of the points, so the drag handler has to
                // update it separately.
                spline.SetPoints(skillSpline.points.ToArray(), skillSpline.loop);
                spline.Invalidate(editorScreen);
                this.splines.Add(spline);
                
                var points = new List<ControlPointComponent>();
                
                for (int j = 0; j < skillSpline.points.Count; ++j)
                {
                    var point = skillSpline.points[j];
                    var element = this.splinePointSource.Spawn();
                    element.SetParent(this.container, true, true);
                    element.SetTransformAs(this.splinePointSource);
                    element.editable = true;
                    // Holds the spline index, not the point index; the point index is captured in
                    // j1 below.
                    element.index = i;
                    element.transform.localPosition = point;
                    element.SetColor(Color.red);
                    // Label such as "2:3" for point 3 of spline 2.
                    var text = $"{i}:{j}";
                    element.SetText(text);

                    this.RegisterSubComponent(element);
                    // A for-loop variable is shared by all closures, so copies keep each handler
                    // on its own point.
                    var j1 = j;
                    var tempSpline = skillSpline;
                    // selectedIdx is assigned first because its setter resets selectedSplinePoint.
                    // The screen delta is converted to window space and applied to both the widget
                    // and the data point, and then only that renderer is recalculated and redrawn,
                    // with no full rebuild.
                    element.onDrag = (item, delta, pointerId) =>
                    {
                        this.selectedIdx = item.index;
                        selectedSplinePoint = j1;
                        delta = WindowSystem.ConvertPointScreenToWindow(delta, this.battle.GetRoot().GetWindow());
                        ((RectTransform)item.transform).anchoredPosition += delta;
                        tempSpline.points[j1] += delta;
                        var editedSpline = this.splines[item.index];
                        editedSpline.points[j1] = tempSpline.points[j1];
                        editedSpline.Recalculate();
                        editedSpline.Invalidate(editorScreen);
                    };
                    points.Add(element);
                }
                
                splinePoints.Add(points);
            }
        }
        
        /// <summary>
        /// Draws each renderer built by the last ShowComponents.
        /// </summary>
        public void OnGUI()
        {
            for (int i = 0; i < this.splines.Count; ++i)
            {
                this.splines[i].Draw();
            }
        }

        /// <summary>
        /// Finds the spline by reference and recalculates the renderer at the same index; this
        /// relies on splines being aligned with skillSplines.
        /// </summary>
        private void OnLoopChanged(AutoSkills.SkillSpline skillSpline)
        {
            if (skillSpline == null)
            {
                return;
            }
            for (int i = 0; i < this.autoSkills.skillSplines.Count; ++i)
            {
                if (this.autoSkills.skillSplines[i] != skillSpline)
                {
                    continue;
                }
                this.splines[i].Recalculate();
                break;
            }
        }
    }
}
