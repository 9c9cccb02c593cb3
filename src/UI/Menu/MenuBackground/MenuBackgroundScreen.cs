/*
 * Plays a hero's background movie behind the menu, and loads it only when the hero differs from
 * the one already shown.
 */
using BRINOLIO.Database;
using BRINOLIO.UI.Components;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.UI.Menu.MenuBackground
{
    public class MenuBackgroundScreen : MenuBackgroundScreenBase
    {
        private ImageComponent back;
        private HeroInfo hero;

        public override void OnInit()
        {
            base.OnInit();

            this.GetLayoutComponent(out this.back, LayoutTag.None);
        }

        public void SetInfo(HeroInfo hero)
        {
            // Passing the same hero again is ignored, so the movie doesn't restart; playback
            // starts from the load callback. OnInit must have run so that back is set.
            if (this.hero != hero)
            {
                this.hero = hero;
                this.back.SetMovieTexture(hero.movieTextureResource, () =>
                {
                    this.back.Play();
                });
            }
        }
    }
}

namespace BRINOLIO.UI.Menu.MenuBackground
{
    public class MenuBackgroundScreenBase : MenuContainer
    {
    }
}
