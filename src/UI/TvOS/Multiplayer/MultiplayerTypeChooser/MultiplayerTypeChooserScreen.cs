/*
 * Shows a grid of multiplayer modes and opens a different flow depending on which grid item is
 * picked. OnInit must run first, since it fetches the grid component that ShowGrid and
 * GetNavigationDefault read. Showing fills the grid from gridInfo, and the selection callback
 * turns the picked item into its position in gridInfo.items. When showing ends, the console keys
 * are rebuilt with back, action and a selector on the first grid item.
 */
namespace BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser {
    using UnityEngine;
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Modules;
    using BRINOLIO.TvOS.Common;

    public class MultiplayerTypeChooserScreen : MultiplayerTypeChooserScreenBase, IConsoleSelector {

        private GridComponent grid;
        /// <summary>
        /// The order of items decides which flow each pick opens: 0 hero chooser, 1 custom players,
        /// 2 arena info, 3 nothing.
        /// </summary>
        public GridListInfo gridInfo;

        public override void OnInit() {

            base.OnInit();

            this.GetLayoutComponent(out this.grid);
            this.events.backButtonBehaviour.SetCallback(OnBackButton);
        }

        public override void OnShowBegin() {

            base.OnShowBegin();

            WindowSystem.SetDefaultsForRuntime(this);
            ShowGrid();
        }

        public override void OnShowEnd() {

            base.OnShowEnd();

            var consoleKeys = this.GetModule<ConsoleKeys>();
            if (consoleKeys != null) {

                consoleKeys.Clear();
                consoleKeys.AddBackButton();
                consoleKeys.AddAction();
                consoleKeys.RegisterInput(() => {

                    consoleKeys.AddSelector(this.GetNavigationDefault());

                });
                consoleKeys.RegisterNoInput(() => {
                });
                consoleKeys.ChangeInput();
            }
        }

        /// <summary>
        /// Returns the first grid item, so the console selector always starts there.
        /// </summary>
        public IWindowNavigation GetNavigationDefault() {

            return this.grid.GetItem<IWindowNavigation>(0);
        }

        void OnBackButton() {

            this.FlowHideMain();
        }

        void ShowGrid() {

            this.grid.SetInfo(this.gridInfo, (info) => {

                // An item not found in items gives -1, which matches no case and does nothing;
                // duplicate items resolve to the first position.
                var index = System.Array.IndexOf(this.gridInfo.items, info);
                this.OnSelectGroup(index);

            });
        }

        void OnSelectGroup(int index) {

            switch (index) {

                case 0:
                    // Declared outside the callback so the closure can read the screen returned by
                    // the flow call.
                    HeroChooserFunction.HeroChooser.HeroChooserScreen heroScreen = null;
                    this.Hide(() => {
                        
                        heroScreen = this.FlowHideFunctionHeroChooserFunction((routes) => {

                            // The goOut check comes first, then back or disconnect; any other
                            // result continues to the waiting flow.
                            if (heroScreen.result.goOut == true) {

                                this.Hide();
                                return;

                            } else if (heroScreen.result.onBackButton == true ||
                                      heroScreen.result.disconnected == true) {

                                // Back or disconnect returns to this chooser and hides the hero
                                // screen.
                                routes.FlowMultiplayerTypeChooser();
                                heroScreen.Hide();
                                return;

                            }

                            // Passes the hero screen's match parameters on to the waiting flow.
                            routes.FlowWaiting(heroScreen.matchParameters);

                        });
                        
                    });

                    break;

                case 1:
                    this.FlowWaitHideCustomPlayersChooser();
                    break;

                case 2:
                    this.FlowWaitHideArenaInfo();
                    break;

                // Index 3 is accepted but opens nothing.
                case 3:
                    break;

            }

        }

    }

}
