/*
 * Routes from the gameplay view to two screens, an end-game screen and a HUD screen, through
 * WindowSystemFlow.DoFlow. Every public method is a thin wrapper that fixes the hide, hideWait and
 * async flags according to its name. It then calls one private INTERNAL_ helper per target screen,
 * which passes this window, two fixed integers and the callbacks to DoFlow and returns the typed
 * screen it gets back. The HUD also has overloads that take a GameplayViewScreen and hand it to
 * the new screen's OnParametersPass through a callback. All routes are virtual, so a subclass can
 * override single ones.
 */
using System;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Types;
using UnityEngine.UI.Windows.Plugins.Timeline;

namespace ExampleProject.UI.Gameplay.GameplayView
{
    using Gameplay = ExampleProject.UI.Gameplay;

    /// <summary>
    /// Carries no state of its own; all routing goes through the static DoFlow call in the two
    /// helpers.
    /// </summary>
    public class GameplayViewScreenBase : LayoutWindowType
    {
        public GameplayViewScreenBase() { }

        #region Show screen: EndGame without arguments

        /// <summary>
        /// Flag pattern used in every region: plain Flow passes all three flags false, Hide sets
        /// hide, WaitHide sets hide and hideWait, and the Async prefix adds async to the same
        /// combination, giving six variants per screen.
        /// </summary>
        public virtual ExampleProject.UI.Gameplay.EndGame.EndGameScreen FlowEndGame() {

            return this.INTERNAL_FlowEndGame(hide: false, hideWait: false, @async: false);

        }
        public virtual ExampleProject.UI.Gameplay.EndGame.EndGameScreen FlowHideEndGame() {

            return this.INTERNAL_FlowEndGame(hide: true, hideWait: false, @async: false);

        }
        public virtual ExampleProject.UI.Gameplay.EndGame.EndGameScreen FlowWaitHideEndGame() {

            return this.INTERNAL_FlowEndGame(hide: true, hideWait: true, @async: false);

        }
        public virtual ExampleProject.UI.Gameplay.EndGame.EndGameScreen FlowAsyncEndGame() {

            return this.INTERNAL_FlowEndGame(hide: false, hideWait: false, @async: true);

        }
        public virtual ExampleProject.UI.Gameplay.EndGame.EndGameScreen FlowAsyncHideEndGame() {

            return this.INTERNAL_FlowEndGame(hide: true, hideWait: false, @async: true);

        }
        public virtual ExampleProject.UI.Gameplay.EndGame.EndGameScreen FlowAsyncWaitHideEndGame() {

            return this.INTERNAL_FlowEndGame(hide: true, hideWait: true, @async: true);

        }
        /// <summary>
        /// Single place where the end-game route is built. Both callbacks default to null because
        /// the EndGame region has no overloads that take arguments, and the DoFlow result is
        /// returned unchanged.
        /// </summary>
        private ExampleProject.UI.Gameplay.EndGame.EndGameScreen INTERNAL_FlowEndGame(Boolean hide, Boolean hideWait, Boolean @async, Action<ExampleProject.UI.Gameplay.EndGame.EndGameScreen> onParametersPassCall = null, Action<ExampleProject.UI.Gameplay.EndGame.EndGameScreen> onInstance = null) {

            // The two integers are fixed per route: the end-game route passes 25 and 28, while the
            // HUD route passes 25 and 29, so only the second differs between the two targets.
            var flow = WindowSystemFlow.DoFlow<ExampleProject.UI.Gameplay.EndGame.EndGameScreen>(this, 25, 28, hide, hideWait, onParametersPassCall, onInstance, @async);
            return flow;

        }
        #endregion

        #region Show screen: GameplayHUD without arguments

        public virtual ExampleProject.UI.Gameplay.GameplayHUD.GameplayHUDScreen FlowGameplayHUD() {

            return this.INTERNAL_FlowGameplayHUD(hide: false, hideWait: false, @async: false);

        }
        public virtual ExampleProject.UI.Gameplay.GameplayHUD.GameplayHUDScreen FlowHideGameplayHUD() {

            return this.INTERNAL_FlowGameplayHUD(hide: true, hideWait: false, @async: false);

        }
        public virtual ExampleProject.UI.Gameplay.GameplayHUD.GameplayHUDScreen FlowWaitHideGameplayHUD() {

            return this.INTERNAL_FlowGameplayHUD(hide: true, hideWait: true, @async: false);

        }
        public virtual ExampleProject.UI.Gameplay.GameplayHUD.GameplayHUDScreen FlowAsyncGameplayHUD() {

            return this.INTERNAL_FlowGameplayHUD(hide: false, hideWait: false, @async: true);

        }
        public virtual ExampleProject.UI.Gameplay.GameplayHUD.GameplayHUDScreen FlowAsyncHideGameplayHUD() {

            return this.INTERNAL_FlowGameplayHUD(hide: true, hideWait: false, @async: true);

        }
        public virtual ExampleProject.UI.Gameplay.GameplayHUD.GameplayHUDScreen FlowAsyncWaitHideGameplayHUD() {

            return this.INTERNAL_FlowGameplayHUD(hide: true, hideWait: true, @async: true);

        }
        /// <summary>
        /// HUD counterpart of the end-game helper. The no-argument wrappers leave both callbacks
        /// null, while the overloads below supply one or both.
        /// </summary>
        private ExampleProject.UI.Gameplay.GameplayHUD.GameplayHUDScreen INTERNAL_FlowGameplayHUD(Boolean hide, Boolean hideWait, Boolean @async, Action<ExampleProject.UI.Gameplay.GameplayHUD.GameplayHUDScreen> onParametersPassCall = null, Action<ExampleProject.UI.Gameplay.GameplayHUD.GameplayHUDScreen> onInstance = null) {

            var flow = WindowSystemFlow.DoFlow<ExampleProject.UI.Gameplay.GameplayHUD.GameplayHUDScreen>(this, 25, 29, hide, hideWait, onParametersPassCall, onInstance, @async);
            return flow;

        }
        #endregion

        #region Show screen: GameplayHUD with arguments (called in Pass)

        /// <summary>
        /// Captures gameplay in a closure that DoFlow receives as onParametersPassCall. The closure
        /// calls OnParametersPass on the HUD instance w, so the argument reaches the screen only
        /// when DoFlow invokes that callback; onInstance is null here.
        /// </summary>
        public virtual ExampleProject.UI.Gameplay.GameplayHUD.GameplayHUDScreen FlowGameplayHUD(GameplayViewScreen gameplay) {
            return this.INTERNAL_FlowGameplayHUD(hide: false, hideWait: false, @async: false, onParametersPassCall: (w) => { w.OnParametersPass(gameplay); }, null);

        }
        /// <summary>
        /// Same as the single-argument form but forwards the caller's onInstance. Note that here
        /// onInstance comes before gameplay, whereas in the helper onParametersPassCall is listed
        /// first.
        /// </summary>
        public virtual ExampleProject.UI.Gameplay.GameplayHUD.GameplayHUDScreen FlowGameplayHUD(Action<ExampleProject.UI.Gameplay.GameplayHUD.GameplayHUDScreen> onInstance, GameplayViewScreen gameplay) {
            return this.INTERNAL_FlowGameplayHUD(hide: false, hideWait: false, @async: false, onParametersPassCall: (w) => { w.OnParametersPass(gameplay); }, onInstance);
        }
        /// <summary>
        /// From here, each pair repeats the Flow pair with the flag set its name gives: the first
        /// overload passes null for onInstance and the second forwards it.
        /// </summary>
        public virtual ExampleProject.UI.Gameplay.GameplayHUD.GameplayHUDScreen FlowHideGameplayHUD(GameplayViewScreen gameplay) {
            return this.INTERNAL_FlowGameplayHUD(hide: true, hideWait: false, @async: false, onParametersPassCall: (w) => { w.OnParametersPass(gameplay); }, null);

        }
        public virtual ExampleProject.UI.Gameplay.GameplayHUD.GameplayHUDScreen FlowHideGameplayHUD(Action<ExampleProject.UI.Gameplay.GameplayHUD.GameplayHUDScreen> onInstance, GameplayViewScreen gameplay) {
            return this.INTERNAL_FlowGameplayHUD(hide: true, hideWait: false, @async: false, onParametersPassCall: (w) => { w.OnParametersPass(gameplay); }, onInstance);
        }
        public virtual ExampleProject.UI.Gameplay.GameplayHUD.GameplayHUDScreen FlowWaitHideGameplayHUD(GameplayViewScreen gameplay) {
            return this.INTERNAL_FlowGameplayHUD(hide: true, hideWait: true, @async: false, onParametersPassCall: (w) => { w.OnParametersPass(gameplay); }, null);

        }
        public virtual ExampleProject.UI.Gameplay.GameplayHUD.GameplayHUDScreen FlowWaitHideGameplayHUD(Action<ExampleProject.UI.Gameplay.GameplayHUD.GameplayHUDScreen> onInstance, GameplayViewScreen gameplay) {
            return this.INTERNAL_FlowGameplayHUD(hide: true, hideWait: true, @async: false, onParametersPassCall: (w) => { w.OnParametersPass(gameplay); }, onInstance);
        }
        /// <summary>
        /// The async overloads match the ones above, except that async is true.
        /// </summary>
        public virtual ExampleProject.UI.Gameplay.GameplayHUD.GameplayHUDScreen FlowAsyncGameplayHUD(GameplayViewScreen gameplay) {
            return this.INTERNAL_FlowGameplayHUD(hide: false, hideWait: false, @async: true, onParametersPassCall: (w) => { w.OnParametersPass(gameplay); }, null);

        }
        public virtual ExampleProject.UI.Gameplay.GameplayHUD.GameplayHUDScreen FlowAsyncGameplayHUD(Action<ExampleProject.UI.Gameplay.GameplayHUD.GameplayHUDScreen> onInstance, GameplayViewScreen gameplay) {
            return this.INTERNAL_FlowGameplayHUD(hide: false, hideWait: false, @async: true, onParametersPassCall: (w) => { w.OnParametersPass(gameplay); }, onInstance);
        }
        public virtual ExampleProject.UI.Gameplay.GameplayHUD.GameplayHUDScreen FlowAsyncHideGameplayHUD(GameplayViewScreen gameplay) {
            return this.INTERNAL_FlowGameplayHUD(hide: true, hideWait: false, @async: true, onParametersPassCall: (w) => { w.OnParametersPass(gameplay); }, null);

        }
        public virtual ExampleProject.UI.Gameplay.GameplayHUD.GameplayHUDScreen FlowAsyncHideGameplayHUD(Action<ExampleProject.UI.Gameplay.GameplayHUD.GameplayHUDScreen> onInstance, GameplayViewScreen gameplay) {
            return this.INTERNAL_FlowGameplayHUD(hide: true, hideWait: false, @async: true, onParametersPassCall: (w) => { w.OnParametersPass(gameplay); }, onInstance);
        }
        public virtual ExampleProject.UI.Gameplay.GameplayHUD.GameplayHUDScreen FlowAsyncWaitHideGameplayHUD(GameplayViewScreen gameplay) {
            return this.INTERNAL_FlowGameplayHUD(hide: true, hideWait: true, @async: true, onParametersPassCall: (w) => { w.OnParametersPass(gameplay); }, null);

        }
        /// <summary>
        /// Fullest variant: hide, hideWait and async are all true and both callbacks are set.
        /// gameplay is not checked for null here and is handed to OnParametersPass as it is.
        /// </summary>
        public virtual ExampleProject.UI.Gameplay.GameplayHUD.GameplayHUDScreen FlowAsyncWaitHideGameplayHUD(Action<ExampleProject.UI.Gameplay.GameplayHUD.GameplayHUDScreen> onInstance, GameplayViewScreen gameplay) {
            return this.INTERNAL_FlowGameplayHUD(hide: true, hideWait: true, @async: true, onParametersPassCall: (w) => { w.OnParametersPass(gameplay); }, onInstance);
        }
        #endregion
    }
}
