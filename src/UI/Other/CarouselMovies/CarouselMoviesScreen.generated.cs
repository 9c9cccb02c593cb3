/*
 * Shows a list of movies from data passed in before showing, and plays a selected unlocked movie
 * in a fullscreen video screen. OnShowBegin fills the list asynchronously and moves to the first
 * entry once it is loaded. OnShowEnd sets up console keys so that a back button, an action key and
 * horizontal selection over the movie list work for controller input. Both a tap on an item and
 * the console action route to OnClickPlay.
 */
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database;
using BRINOLIO.Menu.CampaignTab.Components.Map;
using BRINOLIO.Other;
using BRINOLIO.UI.Other.FullscreenVideo;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Modules;
using UnityEngine.UI.Windows.Types;

namespace BRINOLIO.UI.Other.CarouselMovies
{
    public class CarouselMoviesScreen : CarouselMoviesScreenBase, IConsoleSelector
    {
        /// <summary>
        /// Parameter wrapper in which each Movie pairs its info with a locked flag.
        /// </summary>
        public struct Movies
        {
            public List<Movie> list;
            public struct Movie
            {
                public MovieInfo info;
                public bool locked;
            }
        }

        private ButtonComponent closeButton;
        private MoviesComponent movies;

        private Movies data;

        /// <summary>
        /// data.list must be non-null when the screen shows, since OnShowBegin reads its Count.
        /// </summary>
        public void OnParametersPass(Movies data)
        {
            this.data = data;
        }

        public override void OnInit()
        {
            base.OnInit();
            
            this.GetLayoutComponent(out movies, LayoutTag.Tag0);
            this.GetLayoutComponent(out closeButton, LayoutTag.Tag0);
            
            // The close button may be absent from the layout.
            if (closeButton != null) closeButton.SetCallback(this.OnBackButton);
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            movies.BeginLoad();

            movies.SetItemsAsync<MoviesItemComponent>(data.list.Count, () => { 

                // Runs after all items are set, moving to the first movie before ending the load.
                movies.MoveTo(0);
                movies.EndLoad();
            }, (item, index) => { 

                item.SetInfo(data.list[index], OnClickPlay);
                
            });
        }

        static System.Action fuu;

        public override void OnShowEnd()
        {
            base.OnShowEnd();
            ConsoleKeys consoleKeys = GetModule<ConsoleKeys>();
            if(consoleKeys != null) {
                // Clears earlier bindings before adding this screen's back, action and selector
                // handlers.
                consoleKeys.Clear();
                consoleKeys.AddBackButton();
                consoleKeys.AddAction(OnAction);
                consoleKeys.RegisterInput(() => {
                    // The selector is added inside the input callback, while the no-input callback
                    // does nothing.
                    consoleKeys.AddSelector(GetNavigationDefault(), ConsoleKeys.Axis.Horizontal);
                });
                consoleKeys.RegisterNoInput(() => { });
                consoleKeys.ChangeInput();
            }
            
        }

        void OnAction(NavigationSide side)
        {
            // Plays whichever item the list currently has selected; the navigation side is
            // ignored.
            var item = movies.GetItem<MoviesItemComponent>(movies.GetCurrentIndex());
            OnClickPlay(item);
        }

        public IWindowNavigation GetNavigationDefault() {
            return movies;
        }

        /// <summary>
        /// A fullscreen video opens only when the movie is valid and IsLocked returns false.
        /// skipOnPress lets any press close it.
        /// </summary>
        void OnClickPlay(MoviesItemComponent component)
        {
            if (component.GetMovie().IsValid() && !component.IsLocked())
            {
                // The close callback given to the video screen is empty, so this screen does
                // nothing when the video closes.
                UnityEngine.UI.Windows.WindowSystem.Show<FullscreenVideoScreen>((w) => {
                    w.OnParametersPass(new Parameters() {
                        skipOnPress = true,
                        resource = component.GetMovie()
                    }, () => {
                    
                    });
                });
            }
        }

        void OnBackButton()
        {
            this.events.backButtonBehaviour.Call();
        }

    }
}
