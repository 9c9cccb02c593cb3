/*
 * Hosts the map-editor tool panels. OnInit fetches each tool component from the layout and
 * initialises it with Battle.current, passing callbacks for category and flag clicks. The category
 * callback hides the six tab panels, shows the one for the clicked index, and sets the gameplay
 * scale and scroll speed for that tab. OnGUI draws a grid while a flag has turned it on, and
 * starts a screenshot when S is pressed.
 */
using UnityEngine;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay;

namespace BRINOLIO.UI.EditorTools.EditorHUD
{
    using BRINOLIO.UI.EditorTools.Components;
    using BRINOLIO.Gameplay.Modules;
    using BRINOLIO.Tools;
    using BRINOLIO.Database.Map;
    using WindowSystem = UnityEngine.UI.Windows.WindowSystem;
    using Zone = BRINOLIO.Database.Map.MapZonesModule.ZoneInfo;

    /// <summary>
    /// Empty layer between EditorToolsContainer and the concrete screen.
    /// </summary>
    public class EditorHUDScreenBase : BRINOLIO.UI.EditorTools.EditorToolsContainer {}

    public class EditorHUDScreen : EditorHUDScreenBase
    {

        [Header("Preferences")]
        public int gridMainEvery = 5;
        public float gridSize = 10f;
        public float splineDrawStep = 30f;
        /// <summary>
        /// Set by OnFlagClick and read on each OnGUI call.
        /// </summary>
        public bool showGrid;

        private PreferencesComponent prefs;
        private VillagesComponent villages;
        private SplineComponent spline;
        private ZonesComponent zones;
        private FlagsComponent flags;
        private DestructibleObjectsComponent destructibleObjects;
        private AutoSkillsComponent autoSkills;
        private CategoriesComponent categories;
        private static System.Action<Texture2D> fks;

        public override void OnInit()
        {

            base.OnInit();

            // Every component is fetched and initialised here, before OnCategoryClick(0) in
            // OnShowEnd calls Hide or Show on them.
            this.GetLayoutComponent(out this.categories);
            this.categories.Init(Battle.current, this.OnCategoryClick);

            this.GetLayoutComponent(out this.spline);
            this.spline.Init(Battle.current);

            this.GetLayoutComponent(out this.zones);
            this.zones.Init(Battle.current);

            this.GetLayoutComponent(out this.prefs);
            this.prefs.Init(Battle.current);

            this.GetLayoutComponent(out this.villages);
            this.villages.Init(Battle.current, this.OnChanged);

            this.GetLayoutComponent(out this.flags);
            this.flags.Init(Battle.current, this.OnFlagClick);

            this.GetLayoutComponent(out this.destructibleObjects);
            this.destructibleObjects.Init(Battle.current);

            this.GetLayoutComponent(out this.autoSkills);
            this.autoSkills.Init(Battle.current);

        }

        public override void OnShowEnd()
        {
            
            // Opens on the preferences tab and copies the battle window camera's orthographic
            // size, so the HUD matches the battle zoom.
            this.OnCategoryClick(0);

            this.GetWindow().workCamera.orthographicSize = Battle.current.GetRoot().GetWindow().workCamera.orthographicSize;

        }

        private void OnChanged()
        {

        }

        public void TakeScreenshot()
        {

            // Runs the screenshot routine on this component, so it stops if this object is
            // deactivated or destroyed.
            StartCoroutine(Battle.current.screenshots.TakeScreenshot((tex) =>
            {

            }));

        }

        /// <summary>
        /// The index is ignored, so any flag sets grid visibility to its own state.
        /// </summary>
        public void OnFlagClick(int index, bool state)
        {

            this.showGrid = state;

        }

        /// <summary>
        /// The categories and flags panels are not hidden here, so they stay visible across tabs.
        /// An index outside 0 to 5 leaves all six tab panels hidden and the scale settings
        /// unchanged.
        /// </summary>
        public void OnCategoryClick(int index)
        {

            this.villages.Hide();
            this.prefs.Hide();
            this.spline.Hide();
            this.zones.Hide();
            this.destructibleObjects.Hide();
            this.autoSkills.Hide();

            if (index == 0)
            {

                //Tabs Preferencias
                // --------------------------------
                this.prefs.Show();

                // Preferences is the only tab that keeps the scroll speed at 1. Every other tab
                // sets it to 0, and all tabs set the scale to 1.
                Battle.current.GetRoot().gameplayScale = 1f;
                Battle.current.GetRoot().gameplayScaleScrollSpeed = 1f;

            }
            else if(index == 1)
            {

                // Tabe Aldeias 
                // --------------------------------
                this.villages.Show();

                Battle.current.GetRoot().gameplayScale = 1.0f;
                Battle.current.GetRoot().gameplayScaleScrollSpeed = 0f;

            }
            else if(index == 2)
            {

                // Tabe Caminhos 
                // --------------------------------
                this.spline.Show();
                Battle.current.GetRoot().gameplayScale = 1.0f;
                Battle.current.GetRoot().gameplayScaleScrollSpeed = 0f;

            }
            else if (index == 3)
            {

                //Tabs zonas
                // -------------------------------
                this.zones.Show();
                Battle.current.GetRoot().gameplayScale = 1f;
                Battle.current.GetRoot().gameplayScaleScrollSpeed = 0f;

            }
            else if (index == 4)
            {

                // Tabs Objetos Destrutiveis
                // -------------------------------
                this.destructibleObjects.Show();
                Battle.current.GetRoot().gameplayScale = 1f;
                Battle.current.GetRoot().gameplayScaleScrollSpeed = 0f;

            }
            else if(index == 5)
            {

                // Tabs Objetos de Skill
                // -------------------------------
                this.autoSkills.Show();
                Battle.current.GetRoot().gameplayScale = 1f;
                Battle.current.GetRoot().gameplayScaleScrollSpeed = 0f;

            }

        }

        public void OnGUI()
        {

            if (this.showGrid == true)
            {

                // The multiscreen offset, converted to screen coordinates and halved, becomes the
                // grid origin, and the rect is one screen size back from it. For example, a halved
                // position of (200, 100) on a 1920x1080 screen gives Rect(-1720, -980, 1920,
                // 1080).
                var transform = Battle.current.multiscreen.GetOffset3D();
                var cameraPosition = WindowSystem.ConvertPointWindowToGLScreen(transform, this);
                cameraPosition.x = cameraPosition.x * 0.5f;
                cameraPosition.y = cameraPosition.y * 0.5f;
                GUIExt.DrawGrid(Vector2.one * this.gridSize,
                                this.gridMainEvery,
                                new Vector2(cameraPosition.x, cameraPosition.y),
                                new Rect(cameraPosition.x - Screen.width, cameraPosition.y - Screen.height, Screen.width, Screen.height));

            }

            // GetKeyDown is true only during the frame in which S goes down.
            if (UnityEngine.Input.GetKeyDown(KeyCode.S))
            {

                this.TakeScreenshot();

            }

        }

        private static void fkt(Texture2D tex)
        {



        }

    }

}
