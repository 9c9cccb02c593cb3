/*
 * Gameplay background screen that takes an image component from its Content layout during init and
 * fills it with the current battle map's background. OnLoadBegin sets the image and then calls its
 * callback immediately, without waiting for any load to finish, so OnInit must have run first.
 */
using System;
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Gameplay.GameplayBackground
{
    public class GameplayBackgroundScreen : GameplayBackgroundScreenBase
    {
        #region Private Fields
        private UnityEngine.UI.Windows.Components.ImageComponent background;
        #endregion

        public GameplayBackgroundScreen() : base() { }

        public override void OnInit() {
            base.OnInit();

            this.GetLayoutComponent(out this.background, LayoutTag.Content);
        }

        public UnityEngine.UI.Windows.Components.ImageComponent GetImageComponent() {
            return this.background;
        }

        #region  
        public void OnLoadBegin(System.Action callback) {
            // The three null arguments pass no callbacks to SetImage.
            this.background.SetImage(BRINOLIO.Gameplay.Battle.current.map.preferences.background, (System.Action)null, (System.Action)null, (System.Action)null);
            callback();
        }

		/// <summary>
		/// Intentionally does nothing when loading ends.
		/// </summary>
		public void OnLoadEnd() {}
        #endregion
    }
}
