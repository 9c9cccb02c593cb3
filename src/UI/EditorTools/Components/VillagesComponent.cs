/*
 * An editor panel lists the map's control points as draggable, numbered buttons and opens an edit
 * panel for the one the user selects. Init must run first, because RefreshItems and
 * OnOffsetChanged read the stored battle and multiscreen module. Each rebuild places buttons from
 * the map data and reloads gameplay from the map, so list index, map point index and gameplay
 * point index stay the same. The nested Selected class reads one point into its fields and writes
 * them back on Apply. It then rebuilds the list and reselects the same index. Keypad shortcuts
 * change the win mode or AI complexity and rebuild everything.
 */
using System;
using System.Linq;
using BRINOLIO.Database;
using BRINOLIO.Database.Map;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Mods;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.UI.EditorTools.EditorHUD;
using BRINOLIO.UI.Gameplay;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using Random = UnityEngine.Random;

namespace BRINOLIO.UI.EditorTools.Components
{
    using Input = UnityEngine.Input;
    public class VillagesComponent : WindowComponent
    {
        public ListComponent list;
        public GameObject selectedContainer;
        public ButtonComponent addNew;
        public ButtonComponent removeCurrent;
        public ButtonComponent resetRoutes;
        public ButtonComponent applyBottoms;

        /// <summary>
        /// Serialized so its linkers can be assigned in the inspector. Init resolves them into live
        /// components.
        /// </summary>
        public Selected selected = new Selected();

        /// <summary>
        /// -1 means nothing is selected. Otherwise it is both the list item index and the map point
        /// index.
        /// </summary>
        private int selectedIndex = -1;
        private Battle battle;
        private Action onChanged;
        private MultiscreenModule multiscreenModule;
        /// <summary>
        /// The multiscreen offset used when the buttons were last placed. Offset changes move the
        /// buttons by the difference from this value.
        /// </summary>
        private Vector3 lastOffset;

        /// <summary>
        /// The offset listener is added here, so the buttons follow screen offset changes only
        /// after this call.
        /// </summary>
        public void Init(Battle battle, Action onChanged)
        {
            this.battle = battle;
            this.onChanged = onChanged;
            selected.Init(this, battle);
            multiscreenModule = this.battle.GetModule<MultiscreenModule>();
            multiscreenModule.onOffsetChanged.AddListener(OnOffsetChanged);
        }

        /// <summary>
        /// Showing and hiding both drop the selection. Showing rebuilds the list, while hiding just
        /// empties it.
        /// </summary>
        public override void OnShowBegin()
        {
            base.OnShowBegin();
            Deselect();
            RefreshItems();
        }

        public override void OnHideBegin()
        {
            base.OnHideBegin();
            Deselect();
            list.Clear();
        }

        /// <summary>
        /// The action buttons are reset to a state with nothing selected, and only Select enables
        /// them again. selectedIndex itself is not cleared here.
        /// </summary>
        public void RefreshItems()
        {
            addNew.SetEnabled();
            removeCurrent.SetDisabled();
            resetRoutes.SetDisabled();
            applyBottoms.SetDisabled();
            
            var items = battle.map.GetPoints();
            // Stored so that OnOffsetChanged can apply later offsets as a difference.
            lastOffset = multiscreenModule.GetOffset3D();
            list.Clear();
            // A map point at (3, 5) with an offset of (10, 0, 0) gets the local position (13, 5,
            // 0). The label is the point's index.
            list.SetItems<ControlPointComponent>(items.Count, (item, index) =>
            {
                item.index = index;
                item.editable = true;
                item.grid = GetWindow<EditorHUDScreen>().gridSize;
                item.gridMain = GetWindow<EditorHUDScreen>().gridMainEvery;
                var original = items[index].position;
                var offset = new Vector3(original.x, original.y, 0f);
                item.transform.localPosition = offset + lastOffset;
                item.SetText($"{index}");
                item.SetCallback(Select);
                item.onDrag = Drag;
                item.onEndDrag = OnEndDrag;
            });

            // Gameplay is reset and loaded again from the edited map, so the gameplay points match
            // the map. Routes are initialised only in the load callback, after the map has
            // finished loading.
            MultiplayerManager.instance.ResetNetwork();
            battle.gameplay.Reset();
            battle.gameplay.LoadMap(battle.map, () =>
            {
                battle.routes.Init();    
            });
        }

        /// <summary>
        /// Buttons move by the change, not to the new value. For example, a last offset of (10, 0,
        /// 0) and a new one of (4, 2, 0) shift each button by (-6, 2, 0).
        /// </summary>
        private void OnOffsetChanged(Vector3 offset)
        {
            Vector3 byOffsetMove = offset - lastOffset;
            for (int i = 0; i < list.list.Count; i++)
            {
                var route = list.GetItem<ControlPointComponent>(i);
                route.AddOffset(byOffsetMove);
            }
            lastOffset = offset;
        }

        /// <summary>
        /// A new point is a level 1 neutral house at the origin. InitValues runs before the point
        /// is added to the map. Then the list and gameplay are rebuilt.
        /// </summary>
        public void Add()
        {
            var unit = battle.players.neutral.info;
            var point = new BRINOLIO.Database.Map.MapPointsModule.PointInfo();
            point.position = Vector2.zero;

            point.startLevel = 1;
            point.startOwner = unit;
            point.startType = PointInfo.Type.House;
            point.InitValues();

            battle.map.AddPoint(point);

            RefreshItems();
        }

        /// <summary>
        /// This relies on selectedIndex being valid, which only holds after Select. The point and
        /// the routes for that same index are removed before the selection is dropped.
        /// </summary>
        public void RemoveCurrent()
        {
            battle.map.RemovePointAt(selectedIndex);
            var removed = selectedIndex;
            battle.map.RemoveRoute(removed);
            Deselect();
            RefreshItems();
        }

        /// <summary>
        /// Only the routes tied to the selected index are removed. The point itself stays.
        /// </summary>
        public void ResetRoutes()
        {
            var removed = selectedIndex;
            battle.map.RemoveRoute(removed);
            Deselect();
            RefreshItems();
        }

        /// <summary>
        /// The selected point's bottom index is copied to every other point. For example, if the
        /// selected point has bottom 2, all points end up with 2. Nothing happens without a
        /// selection.
        /// </summary>
        public void ApplyBottoms()
        {
            if (selectedIndex < 0) return;
            var points = battle.map.GetPoints();
            var selected = points[selectedIndex];
            var bottom = selected.bottomIndex;
            for (int i = 0; i < points.Count; ++i)
            {
                var point = points[i];
                if (point == selected) continue;
                point.bottomIndex = bottom;
            }
            RefreshItems();
        }

        /// <summary>
        /// The delta is added to the map position and pushed to the gameplay view, and the button
        /// is then placed at the position the view reports back. Gameplay is not reloaded during a
        /// drag.
        /// </summary>
        public void Drag(ControlPointComponent button, Vector2 delta, int pointerId)
        {
            var index = list.GetIndexOf(button);
            var position = battle.map.GetPoints()[index].position;
            position += delta;
            battle.map.SetPointPosition(index, position);
            battle.gameplay.points[index].viewController.SetPosition(battle.map.GetPoints()[index].position);
            var newPos = battle.gameplay.points[index].viewController.GetPosition();
            var offset = new Vector3(newPos.x, newPos.y, 0f);
            button.transform.localPosition = offset + multiscreenModule.GetOffset3D();
        }

        /// <summary>
        /// Owners are told about a change only once, when a drag ends, not for every drag step.
        /// </summary>
        public void OnEndDrag(ControlPointComponent compontnt, int index)
        {
            if (onChanged != null)
            {
                onChanged();
            }
        }

        /// <summary>
        /// List buttons are left untouched. Every caller here then rebuilds or clears the list.
        /// </summary>
        public void Deselect()
        {
            selectedIndex = -1;
            selectedContainer.SetActive(false);
        }

        /// <summary>
        /// The previously selected button is enabled again and the clicked one disabled, which
        /// marks the current selection.
        /// </summary>
        public void Select(ButtonComponent button)
        {
            if (selectedIndex >= 0)
            {
                list.GetItem<ButtonComponent>(selectedIndex).SetEnabled();
            }
            button.SetDisabled();
            selectedIndex = list.GetIndexOf(button);
            removeCurrent.SetEnabledState(selectedIndex >= 0);
            resetRoutes.SetEnabledState(selectedIndex >= 0);
            applyBottoms.SetEnabledState(selectedIndex >= 0);
            
            selectedContainer.SetActive(true);
            // The edit panel receives the map points module, the point at this index and the index
            // itself.
            selected.Show(battle.map.points, battle.map.GetPoints()[selectedIndex], selectedIndex);
        }

        /// <summary>
        /// The branches form an else-if chain, so at most one key is handled per call. The changes
        /// go to Battle.current, not to the stored battle. Any change drops the selection and
        /// rebuilds the list and gameplay.
        /// </summary>
        public void OnGUI()
        {
            bool changed = false;
            if (Input.GetKeyDown(KeyCode.Keypad7))
            {
                Battle.current.parameters.common.winMode = ModType.Conquest;
                changed = true;
            }
            else if (Input.GetKeyDown(KeyCode.Keypad8))
            {
                Battle.current.parameters.common.winMode = ModType.Domination;
                changed = true;
            }
            else if (Input.GetKeyDown(KeyCode.Keypad9))
            {
                Battle.current.parameters.common.winMode = ModType.KingOfTheHill;
                changed = true;
            }
            else if (Input.GetKeyDown(KeyCode.Keypad1))
            {
                Battle.current.matchingParameters.aiComplexity = 1;
                changed = true;
            }
            else if (Input.GetKeyDown(KeyCode.Keypad2))
            {
                Battle.current.matchingParameters.aiComplexity = 2;
                changed = true;
            }
            else if (Input.GetKeyDown(KeyCode.Keypad3))
            {
                Battle.current.matchingParameters.aiComplexity = 3;
                changed = true;
            }
            else if (Input.GetKeyDown(KeyCode.Keypad4))
            {
                Battle.current.matchingParameters.aiComplexity = 4;
                changed = true;
            }

            if (changed)
            {
                Deselect();
                RefreshItems();
            }
        }

        [Serializable]
        public class Selected
        {
            public LinkerComponent complexityLink; 
            public LinkerComponent startLevelLink;
            public LinkerComponent playerLink;
            public LinkerComponent typeLink;
            public LinkerComponent maxValueNeutralLink;
            public LinkerComponent valueLink;
            public LinkerComponent bottomIndexLink;
            public LinkerComponent bottomColorLink;
            public LinkerComponent modsLink;

            public LinkerComponent applyLink;
            public LinkerComponent applyToAllComplexitiesLink;

            public LinkerComponent startValueDominationLink;
            public LinkerComponent maxValueDominationLink;

            public LinkerComponent startValueKingOfTheHillLink;
            public LinkerComponent maxValueKingOfTheHillLink;

            public LinkerComponent caveGroupLink;
            
            /// <summary>
            /// The order here defines the type popup: popup index i means pointTypes[i], in both
            /// directions.
            /// </summary>
            public static readonly PointInfo.Type[] pointTypes = new[]
            {
                PointInfo.Type.None,
                PointInfo.Type.House,
                PointInfo.Type.Tower,
                PointInfo.Type.Smithy,
                PointInfo.Type.Cave,
                PointInfo.Type.Graveyard
            };

            /// <summary>
            /// These fields are filled by Init from the matching linkers above.
            /// </summary>
            private StartLevelComponent startLevel;
            
            private PopupComponent player;
            private PopupComponent type;
            private InputFieldComponent maxValueNeutral;
            
            private InputFieldComponent value;
            private PopupComponent bottomIndex;
            private ProgressComponent bottomColor;
            
            private PopupComponent mods;

            private ButtonComponent apply;
            private ButtonComponent applyToAllComplexities;
            private ButtonComponent complexity;

            private InputFieldComponent startValueDomination;
            private InputFieldComponent maxValueDomination;

            private InputFieldComponent startValueKingOfTheHill;
            private InputFieldComponent maxValueKingOfTheHill;

            private InputFieldComponent caveGroup;

            private VillagesComponent root;
            private Battle battle;
            private MapPointsModule.PointInfo info;
            private MapPointsModule module;

            /// <summary>
            /// The level chosen on the slider. It reaches the point only when Apply writes it.
            /// </summary>
            private int newLevel;

            /// <summary>
            /// The order must match the mods popup, which is built from Enum.GetValues of this
            /// enum. Values are cast to and from the popup index.
            /// </summary>
            private enum PointType
            {
                None,
                Domination,
                Hill,
                DominationAndHill
            }
            
            /// <summary>
            /// Must run before Show, since Show and SetDirty use the components resolved here.
            /// </summary>
            public void Init(VillagesComponent root, Battle battle)
            {
                this.root = root;
                this.battle = battle;
                
                playerLink.Get<PopupComponent>(ref player);
                typeLink.Get<PopupComponent>(ref type);
                startLevelLink.Get<StartLevelComponent>(ref startLevel);
                maxValueNeutralLink.Get<InputFieldComponent>(ref maxValueNeutral);

                valueLink.Get<InputFieldComponent>(ref value);
                bottomIndexLink.Get<PopupComponent>(ref bottomIndex);
                bottomColorLink.Get<ProgressComponent>(ref bottomColor);

                startValueDominationLink.Get(ref startValueDomination);
                maxValueDominationLink.Get(ref maxValueDomination);

                startValueKingOfTheHillLink.Get(ref startValueKingOfTheHill);
                maxValueKingOfTheHillLink.Get(ref maxValueKingOfTheHill);

                caveGroupLink.Get(ref caveGroup);

                modsLink.Get(ref mods);
                
                // Apply writes the edited values. The second button also copies them to the other
                // complexities.
                applyLink.Get(ref apply);
                apply.SetText("Apply");
                apply.SetCallback(x =>
                {
                    SetDirty(false);
                });
                
                applyToAllComplexitiesLink.Get(ref applyToAllComplexities);
                applyToAllComplexities.SetText("Apply to all complexities");
                applyToAllComplexities.SetCallback(x =>
                {
                    SetDirty(true);
                });
                
                // Clicking the complexity button moves to the next AI complexity and rebuilds the
                // panel.
                complexityLink.Get(ref complexity);
                complexity.SetCallback(SwitchComplexity);
                UpdateComplexityButtonText();
                
                var typeNames = pointTypes.Select(x => x.ToString()).ToArray();
                
                type.SetItems<ButtonComponent>(typeNames.Length, (button, index) =>
                {
                    button.SetText(typeNames[index]);
                });

                // The player popup follows the order of allPlayers. GetIndexByPlayer and SetDirty
                // index that same array.
                var players = this.battle.players.allPlayers;
                player.SetItems<ButtonComponent>(players.Length, (button, index) =>
                {
                    button.SetText(players[index].info.name);
                });
            }

            /// <summary>
            /// Copies one point into the fields. Numbers come from GetCurrentValues, except
            /// caveGroup, which is read from the point itself.
            /// </summary>
            public void Show(MapPointsModule module, MapPointsModule.PointInfo info, int index)
            {
                this.module = module;
                this.info = info;
                
                type.SetCallback(OnTypeChanged);
                type.Select(GetIndexByType(info.startType), true);
                player.SetCallback(OnPlayerChanged);
                player.Select(GetIndexByPlayer(info.startOwner), true);
                // Called explicitly because the level slider depends on the type and point just
                // loaded.
                InitLevel();

                var values = info.GetCurrentValues();

                maxValueNeutral.SetText(values.maxValueNeutral.ToString());

                maxValueDomination.SetText(values.maxDominationValue.ToString());
                startValueDomination.SetText(values.startDominationValue.ToString());
                
                maxValueKingOfTheHill.SetText(values.maxKingOfTheHillValue.ToString());
                startValueKingOfTheHill.SetText(values.startKingOfTheHillValue.ToString());

                caveGroup.SetText(info.caveGroup.ToString());
                
                UpdateComplexityButtonText();
                
                value.SetText(values.startValue.ToString());

                // The bottom, colour and mods controls are refilled only for an index that exists
                // among the gameplay points. Otherwise they keep what they showed before.
                if (index >= 0 && index < battle.gameplay.points.Count)
                {
                    var bottoms = battle.gameplay.points[index].baseModule.buildingInfo.parameters.bottoms;
                    bottomIndex.SetItems<ButtonComponent>(bottoms.Length, (button, ind) =>
                    {
                        // A bottom at index 2 with 3 items reads "[2] Count: 3". A bottom with no
                        // items reads "(No Items)".
                        button.SetText(bottoms[ind].items.Length > 0 ? $"[{ind}] Count: {bottoms[ind].items.Length}" : "(No Items)");
                    });
                    bottomIndex.SetCallback(OnBottomChanged);
                    // A stored bottom index outside the popup's range selects -1.
                    if (info.bottomIndex >= 0 && info.bottomIndex < bottomIndex.Count())
                    {
                        bottomIndex.Select(GetIndexByBottom(info.bottomIndex), true);
                    }
                    else
                    {
                        bottomIndex.Select(-1, true);
                    }

                    bottomColor.SetCallback(OnBottomColorChanged);
                    // The stored colour is a lerp from white to black by t, so its red channel is
                    // 1 - t and this recovers t. For example, t = 0.25 stores red 0.75, and the
                    // slider is set back to 0.25.
                    bottomColor.SetValue(1f - this.info.bottomColor.r, true);
                    
                    var modsList = Enum.GetValues(typeof(PointType));
                    mods.SetItems<ButtonComponent>(modsList.Length, (button, i) =>
                    {
                        button.SetText(modsList.GetValue(i).ToString());
                    });

                    // Both flags set give DominationAndHill. Only the hill flag gives Hill, and
                    // only domination gives Domination.
                    var selectedIndex = PointType.None;
                    if (this.info.isDominationPoint)
                    {
                        selectedIndex = PointType.Domination;
                    }

                    if (this.info.isKingOfTheHillPoint)
                        selectedIndex = selectedIndex == PointType.None ? PointType.Hill : PointType.DominationAndHill;

                    mods.Select((int) selectedIndex, true);
                }
            }

            /// <summary>
            /// Only a preview: the selected point's view is recoloured with the same lerp as
            /// SetDirty, and the point data stays unchanged until Apply. The slider's normalized
            /// value is used, not the argument.
            /// </summary>
            public void OnBottomColorChanged(float value)
            {
                var color = Color.Lerp(Color.white, Color.black, bottomColor.GetValueNormalized());
                var viewBottoms = battle.gameplay.points;
                foreach (var viewBottom in viewBottoms)
                {
                    if (viewBottom.index == root.selectedIndex)
                    {
                        viewBottom.viewController.visual.UpdateBottom(color);
                    }
                }
            }

            public void OnBottomChanged()
            {
            }

            /// <summary>
            /// Changing the type or player resets the slider to the stored level, so a level that
            /// was not applied is dropped.
            /// </summary>
            public void OnPlayerChanged()
            {
                InitLevel();
            }
            
            public void OnTypeChanged()
            {
                InitLevel();
            }

            public void InitLevel()
            {
                // Houses get 5 slider steps and towers 4. Smithy, cave and graveyard get 1 each,
                // and None keeps 0.
                var selectedType = GetTypeByIndex(type.GetSelectedIndex());
                
                int steps = 0;
                switch (selectedType)
                {
                    case PointInfo.Type.House:
                        steps = 5;
                        break;
                    case PointInfo.Type.Smithy:
                        steps = 1;
                        break;
                    case PointInfo.Type.Tower:
                        steps = 4;
                        break;
                    case PointInfo.Type.Cave:
                        steps = 1;
                        break;
                    case PointInfo.Type.Graveyard:
                        steps = 1;
                        break;
                }

                newLevel = info.startLevel;

                startLevel.minNormalizedValue = 0f;
                startLevel.SetStep(1f, steps, true);
                // The slider is set to (startLevel - 1) / (steps - 1). For example, a house at
                // level 3 gives 2 / 4 = 0.5.
                startLevel.SetValue((info.startLevel - 1) / (float) (steps - 1), true);
                startLevel.SetCallback((newValue) =>
                {
                    // The slider value is truncated to an int and kept until Apply.
                    newLevel = (int) newValue;
                });

                startLevel.SetType(selectedType);
            }

            /// <summary>
            /// The stored AI complexity byte is shown as its AIComplexity name.
            /// </summary>
            private void UpdateComplexityButtonText()
            {
                var complexity = ((AIComplexity)Battle.current.matchingParameters.aiComplexity).ToString();
                this.complexity.SetText($"Complexity: {complexity}");
            }
            
            /// <summary>
            /// Complexity steps through complexityTypes and wraps from the last entry back to the
            /// first. A value not in the list gives IndexOf -1, which moves to the first entry.
            /// </summary>
            private void SwitchComplexity()
            {
                var prevComplexity = (AIComplexity) Battle.current.matchingParameters.aiComplexity;
                var complexityIndex = MapPointsModule.complexityTypes.IndexOf(prevComplexity);
                var nextComplexityIndex = (complexityIndex + 1) % MapPointsModule.complexityTypes.Count;
                var complexity = MapPointsModule.complexityTypes[nextComplexityIndex];
                Battle.current.matchingParameters.aiComplexity = (byte) complexity;

                root.Deselect();
                root.RefreshItems();
            }

            /// <summary>
            /// Writes every field back to the point, then rebuilds the list and gameplay and
            /// reselects the same index, so the panel reopens showing the stored values.
            /// </summary>
            public void SetDirty(bool toAllComplexities)
            {
                // A point not yet in the module is added and then looked up again as the first
                // entry with the same position.
                if (!module.Contains(info))
                {
                    module.Add(info);
                    info = module.GetList().FirstOrDefault(x => x.position == info.position);
                }

                var startType = GetTypeByIndex(type.GetSelectedIndex());
                info.startType = startType;
                
                // The value fields below are written into this object, which the same call got
                // from the point.
                var values = info.GetCurrentValues();
                
                info.startOwner = battle.players.allPlayers[player.GetSelectedIndex()].info;
                info.startLevel = newLevel;

                // The start value keeps its old value on non-numeric text; the next two fields use
                // int.Parse and throw on it. The mode values below use TryParse, as the start value does.
                if (int.TryParse(value.GetText(), out var startValue)) values.startValue = startValue;
                values.maxValueNeutral = int.Parse(maxValueNeutral.GetText());
                info.caveGroup = int.Parse(caveGroup.GetText());
                
                if (int.TryParse(startValueDomination.GetText(), out var parsed))
                {
                    values.startDominationValue = parsed;
                }

                if (int.TryParse(maxValueDomination.GetText(), out parsed))
                {
                    values.maxDominationValue = parsed;
                }
                
                if (int.TryParse(startValueKingOfTheHill.GetText(), out parsed))
                {
                    values.startKingOfTheHillValue = parsed;
                }

                if (int.TryParse(maxValueKingOfTheHill.GetText(), out parsed))
                {
                    values.maxKingOfTheHillValue = parsed;
                }
                
                // Runs after every value field is written, so the copy includes this edit. Bottom,
                // colour and mode flags are set afterwards, directly on the point.
                if (toAllComplexities)
                {
                    info.ApplyValuesToOtherComplexities();
                }

                info.bottomIndex = bottomIndex.GetSelectedIndex();
                info.bottomColor = Color.Lerp(Color.white, Color.black, bottomColor.GetValueNormalized());

                // The mods popup index is decoded into two flags, and DominationAndHill sets both.
                var pointType = (PointType) mods.GetSelectedIndex();
                info.isDominationPoint = pointType == PointType.Domination || pointType == PointType.DominationAndHill;
                info.isKingOfTheHillPoint = pointType == PointType.Hill || pointType == PointType.DominationAndHill;

                root.RefreshItems();
                // The rebuild has just reset the buttons, so the point is selected again by its
                // index.
                root.Select(root.list.GetItem<ButtonComponent>(root.selectedIndex));
            }

            /// <summary>
            /// Popup items are built one per bottom, in order, so the bottom index is also the
            /// popup index.
            /// </summary>
            private int GetIndexByBottom(int bottomIndex)
            {
                return bottomIndex;
            }
            
            /// <summary>
            /// Players are matched by equality on their info. -1 is returned if none matches.
            /// </summary>
            private int GetIndexByPlayer(PlayerInfo info)
            {
                var players = battle.players.allPlayers;
                for (int i = 0; i < players.Length; ++i)
                {
                    if (players[i].info == info) return i;
                }
                return -1;
            }

            /// <summary>
            /// The index is used directly into pointTypes, with no range check.
            /// </summary>
            private PointInfo.Type GetTypeByIndex(int index)
            {
                return pointTypes[index];
            }
            
            /// <summary>
            /// A type missing from pointTypes falls back to index 0, which is None.
            /// </summary>
            private int GetIndexByType(PointInfo.Type type)
            {
                for (int i = 0; i < pointTypes.Length; ++i)
                {
                    if (type == pointTypes[i]) return i;
                }
                return 0;
            }
        }
    }
}
