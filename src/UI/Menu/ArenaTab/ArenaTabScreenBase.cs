/*
 * Offers six window-flow entry points that open the hero screen from this screen, each a fixed
 * combination of the hide, wait-for-hide and async flags. All of them go through one private
 * helper, so the flow target and options live in one place, and the optional callbacks are never
 * set by these wrappers.
 */
namespace BRINOLIO.UI.Menu.ArenaTab {
    public class ArenaTabScreenBase : MenuContainer {
        #region WINDOW SYSTEM //////////////////////////////////////////////////////

        /// <summary>
        /// Plain flow: the current screen is not hidden and the call is not async.
        /// </summary>
        public virtual BRINOLIO.UI.Menu.ArenaTabHero.ArenaTabHeroScreen FlowArenaTabHero() {
            return INTERNAL_FlowArenaTabHero(false, false, false);
        }

        public virtual BRINOLIO.UI.Menu.ArenaTabHero.ArenaTabHeroScreen FlowHideArenaTabHero() {
            return INTERNAL_FlowArenaTabHero(true, false, false);
        }

        /// <summary>
        /// Hides the current screen and waits for the hide to finish before continuing.
        /// </summary>
        public virtual BRINOLIO.UI.Menu.ArenaTabHero.ArenaTabHeroScreen FlowWaitHideArenaTabHero() {
            return INTERNAL_FlowArenaTabHero(true, true, false);
        }

        public virtual BRINOLIO.UI.Menu.ArenaTabHero.ArenaTabHeroScreen FlowAsyncArenaTabHero() {
            return INTERNAL_FlowArenaTabHero(false, false, true);
        }

        public virtual BRINOLIO.UI.Menu.ArenaTabHero.ArenaTabHeroScreen FlowAsyncHideArenaTabHero() {
            return INTERNAL_FlowArenaTabHero(true, false, true);
        }

        public virtual BRINOLIO.UI.Menu.ArenaTabHero.ArenaTabHeroScreen FlowAsyncWaitHideArenaTabHero() {
            return INTERNAL_FlowArenaTabHero(true, true, true);
        }

        /// <summary>
        /// Hands the flags and callbacks unchanged to WindowSystemFlow.DoFlow with this screen as
        /// the source; the two integer arguments are constant across every wrapper.
        /// </summary>
        private BRINOLIO.UI.Menu.ArenaTabHero.ArenaTabHeroScreen INTERNAL_FlowArenaTabHero(bool hide, bool hideWait, bool async, System.Action<BRINOLIO.UI.Menu.ArenaTabHero.ArenaTabHeroScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.Menu.ArenaTabHero.ArenaTabHeroScreen> onInstance = null) { return UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<BRINOLIO.UI.Menu.ArenaTabHero.ArenaTabHeroScreen>(this, 136, 137, hide, hideWait, onParametersPassCall, onInstance, async); }

        #endregion WINDOW SYSTEM
    }
}
