/*
 * A row of rating stars resolved from linker components at init. Tapping star i sets the rating to
 * i+1, fills the first i+1 stars and reports the count to an optional listener.
 */
namespace BRINOLIO.UI.Functions.RateUs.RateUs.Components
{
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Components;
    using System;

    public class StarsComponent : WindowComponent
    {

        public LinkerComponent[] buttons;

        StarComponent[] stars;
        int starsCount = 0;

        Action<int> callback;

        public override void OnInit()
        {
            base.OnInit();

            // Each linker fills the slot with the same index, so the star order follows the
            // buttons array.
            this.stars = new StarComponent[this.buttons.Length];
            for (int i = 0; i < this.buttons.Length; ++i)
            {
                this.buttons[i].Get(ref this.stars[i]);
            }

            for(int i = 0; i < stars.Length; ++i)
            {
                this.stars[i].SetCallback(i, this.SetStars);
            }
        }

        public override void OnDeinit(Action callback)
        {
            base.OnDeinit(callback);

            // The listener is dropped on deinit so it cannot be called afterwards.
            this.callback = null;
        }

        public void SetCallback(Action<int> callback)
        {
            this.callback = callback;
        }

        public void SetStars(int count)
        {
            // The listener runs before the count is stored and the stars are redrawn, and it also
            // fires for SetStars calls made from code, including SetStars(0).
            if(this.callback != null) this.callback(count);

            this.starsCount = count;

            for(int i = 0; i < this.stars.Length; ++i)
            {
                if(i < count)
                {
                    this.stars[i].SelectStar();
                }
                else
                {
                    this.stars[i].DeselectStar();
                }
            }
        }

        public int GetStars()
        {
            return this.starsCount;
        }

    }
}
