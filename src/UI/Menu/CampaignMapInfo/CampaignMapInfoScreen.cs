/*
 * Runs the pre-battle screen for one campaign map. The caller passes the map and a start callback,
 * OnInit binds the layout components and button callbacks, and OnShowBegin fills the header, mode,
 * hero grid, map preview and complexity chooser from the map and from saved preferences. Picking a
 * hero stores its id and plays its background movie, and picking a complexity stores an
 * AIComplexity and saves its index. GoFight hands complexity, hero id and level to the callback,
 * then clears it and hides. OnParametersPass must run before OnShowBegin, because mapInfo is read
 * there without a null check.
 */
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using BRINOLIO.Managers;
using BRINOLIO.UI.Components.Common;
using BRINOLIO.UI.Menu.Components;
using BRINOLIO.UI.Mobile.Campaign.CampaignMapInfo.Components;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Modules;

namespace BRINOLIO.UI.Menu.CampaignMapInfo
{
    /// <summary>
    /// GetNavigationDefault names the go button as the default target for console navigation.
    /// </summary>
    public class CampaignMapInfoScreen : CampaignMapInfoScreenBase, IConsoleSelector
    {
        [SerializeField]
        private ImageComponent backHero;
        [SerializeField]
        private HeroesGridComponent grid;
        [SerializeField]
        private TextComponent header;
        [SerializeField]
        private ModeComponent mode;
        [SerializeField]
        private ComplexityChooserComponent complexityChooser;
        [SerializeField]
        private MapPreviewComponent mapPreview;
        [SerializeField]
        private GoButtonComponent goButton;
        [SerializeField]
        private ButtonComponent closeButton;
        /// <summary>
        /// Only OnSelectComplexity sets this; an index outside 0 to 3 leaves the previous value in
        /// place.
        /// </summary>
        private AIComplexity complexity;
        private MapBaseInfo mapInfo;
        private int heroId;
        /// <summary>
        /// OnHeroChanged resets this to 0, and nothing else in this class changes it.
        /// </summary>
        private int heroLevel;
        private Action<AIComplexity, int, int> onStart;
        /// <summary>
        /// Holds the heroes returned for the current map; OnShowBegin checks the remembered hero
        /// against this list.
        /// </summary>
        private HeroesManager.HeroItem[] heroes;

        public CampaignMapInfoScreen()
        {
        }

        /// <summary>
        /// Stores the map and the start callback for the next show; GoFight and OnDeinit clear both
        /// again.
        /// </summary>
        public void OnParametersPass(MapBaseInfo mapInfo, Action<AIComplexity, int, int> onStart)
        {
            this.mapInfo = mapInfo;
            this.onStart = onStart;
        }

        public override void OnInit()
        {
            base.OnInit();
            // Each field is overwritten with the component found in the layout under the given
            // tag.
            base.GetLayoutComponent<ImageComponent>(out this.backHero, LayoutTag.Tag0, true, -1);
            base.GetLayoutComponent<HeroesGridComponent>(out this.grid, LayoutTag.Tag0, true, -1);
            base.GetLayoutComponent<TextComponent>(out this.header, LayoutTag.Tag0, true, -1);
            base.GetLayoutComponent<ModeComponent>(out this.mode, LayoutTag.Tag0, true, -1);
            base.GetLayoutComponent<ComplexityChooserComponent>(out this.complexityChooser, LayoutTag.Tag0, true, -1);
            base.GetLayoutComponent<MapPreviewComponent>(out this.mapPreview, LayoutTag.Tag0, true, -1);
            base.GetLayoutComponent<GoButtonComponent>(out this.goButton, LayoutTag.Tag0, true, -1);
            // The close button comes from Tag5 and may be missing, which is why every use of it is
            // null-checked; goButton has no such check, so the layout must provide it.
            base.GetLayoutComponent<ButtonComponent>(out this.closeButton, LayoutTag.Tag5, true, -1);
            if (this.closeButton != null)
            {
                // The close button goes through the same back behaviour as a hardware back key.
                this.closeButton.SetCallback(new Action(this.OnBackButton));
            }
            this.goButton.SetCallback(new Action(this.GoFight));
        }

        /// <summary>
        /// Clears the callback and every component reference so the deinitialised screen keeps
        /// nothing alive.
        /// </summary>
        public override void OnDeinit(Action callback)
        {
            base.OnDeinit(callback);
            this.onStart = null;
            this.mapInfo = null;
            this.backHero = null;
            this.grid = null;
            this.header = null;
            this.mode = null;
            this.complexityChooser = null;
            this.mapPreview = null;
            this.goButton = null;
            this.closeButton = null;
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();
            // Read before the chooser is built so the last saved complexity is selected again;
            // with nothing saved it defaults to index 0, which is Easy.
            int complexityIndex = PlayerPrefs.GetInt("CampaignTabScreen.LastComplexity", 0);
            this.goButton.SetGoButtonState(true);
            this.goButton.Show();
            this.goButton.SetEnergyState(false);
            this.goButton.SetNoEnergyCheck(true);
            this.goButton.SetGoAnyway(true);
            // UpdateState is called after all the flags are set, so the button shows the combined
            // state.
            this.goButton.UpdateState();
            this.header.SetText(this.mapInfo.title, new object[0]);
            this.mode.SetInfo(this.mapInfo);
            HeroesManager.HeroItem[] array;
            // GetHeroes returns all heroes for the map and, through the out array, the subset to
            // lock; the grid is built without locks and those heroes are then locked.
            this.heroes = CampaignManager.GetHeroes(this.mapInfo, out array);
            this.grid.Init(this.heroes, new Action<HeroInfo>(this.OnHeroChanged), HeroesGridComponent.GenerateType.WithoutLocks);
            this.grid.LockHeroes(array);
            // Enumerable.First throws if the map yields no heroes, so at least one hero is
            // required here.
            HeroInfo info = Enumerable.First<HeroesManager.HeroItem>(this.heroes).info;
            HeroInfo heroInfo = CampaignManager.GetLastCampaignHeroInfo();
            // The remembered hero is kept only if it is in the list and not locked. For example, a
            // remembered hero that is locked on this map falls back to the first hero.
            if (heroInfo == null)
            {
                heroInfo = info;
            }
            else if (!this.heroes.Any((HeroesManager.HeroItem x) => x.info == heroInfo) || array.Any((HeroesManager.HeroItem x) => x.info == heroInfo))
            {
                heroInfo = info;
            }
            this.grid.OnClick(heroInfo, true);
            // If every hero is locked, the grid is hidden.
            this.grid.ShowHide(!this.grid.IsAllLocked());
            this.mapPreview.SetInfo(true, this.mapInfo, null, null);
            this.complexityChooser.Init(new Action<int>(this.OnSelectComplexity), this.mapInfo.campaign.availableComplexity);
            this.complexityChooser.Select(complexityIndex);
            // The chooser stays hidden when the campaign supports only Easy or supports no
            // complexity.
            this.complexityChooser.ShowHide(this.mapInfo.campaign.availableComplexity != BRINOLIO.Database.Map.AIComplexitySupport.Easy && this.mapInfo.campaign.availableComplexity != BRINOLIO.Database.Map.AIComplexitySupport.None);
            // With console keys, the input handlers below decide whether the close button shows;
            // without the module it is always shown.
            ConsoleKeys module = base.GetModule<ConsoleKeys>();
            if (module != null)
            {
                module.Clear(true);
                module.AddBackButton(null);
                module.RegisterInput(delegate
                {
                    // Under controller input, selection starts on the go button and the on-screen
                    // close button is hidden.
                    module.AddSelector(this.GetNavigationDefault(), ConsoleKeys.Axis.Vertical);
                    if (this.closeButton != null)
                    {
                        this.closeButton.Hide();
                        return;
                    }
                });
                module.RegisterNoInput(delegate
                {
                    if (this.closeButton != null)
                    {
                        this.closeButton.Show();
                        return;
                    }
                });
                // Applies the current input state once both handlers are registered.
                module.ChangeInput();
            }
            else if (this.closeButton != null)
            {
                this.closeButton.Show();
            }
        }

        public IWindowNavigation GetNavigationDefault()
        {
            return this.goButton;
        }

        private void OnBackButton()
        {
            base.events.backButtonBehaviour.Call();
        }

        /// <summary>
        /// Maps the chooser index 0, 1, 2, 3 to Easy, Normal, Hard, Expert. Any index is saved,
        /// even one outside that range that leaves complexity unchanged.
        /// </summary>
        public void OnSelectComplexity(int index)
        {
            if (index != 0)
            {
                if (index != 1)
                {
                    if (index != 2)
                    {
                        if (index == 3)
                        {
                            this.complexity = AIComplexity.Expert;
                        }
                    }
                    else
                    {
                        this.complexity = AIComplexity.Hard;
                    }
                }
                else
                {
                    this.complexity = AIComplexity.Normal;
                }
            }
            else
            {
                this.complexity = AIComplexity.Easy;
            }
            // This uses the same key that OnShowBegin reads.
            PlayerPrefs.SetInt("CampaignTabScreen.LastComplexity", index);
        }

        private void OnFilterChanged(RaceInfo.Race mask)
        {
            this.grid.ApplyFilter(mask);
        }

        /// <summary>
        /// Records the hero's client id, resets the level to 0, and starts the background movie
        /// once its texture is set.
        /// </summary>
        private void OnHeroChanged(HeroInfo heroInfo)
        {
            this.heroId = heroInfo.clientId;
            this.heroLevel = 0;
            if (backHero != null)
            {
                this.backHero.SetMovieTexture(heroInfo.movieTextureResource, delegate
                {
                    this.backHero.Play();
                }, null, null);
            }
        }

        /// <summary>
        /// The callback fires at most once per OnParametersPass, because it is cleared right after
        /// the call. A second press only hides the screen again.
        /// </summary>
        public void GoFight()
        {
            if (this.onStart != null)
            {
                this.onStart(this.complexity, this.heroId, this.heroLevel);
            }
            this.onStart = null;
            this.mapInfo = null;
            this.Hide();
        }
    }
}
