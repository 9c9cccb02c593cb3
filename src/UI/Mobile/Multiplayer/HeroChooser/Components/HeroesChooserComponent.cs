/*
 * Shows the heroes whose clientId is positive as a selectable list, rebuilding the rows whenever
 * the local profile reports a hero bought or a hero level change. It remembers which row index is
 * selected and reports a new pick through onChange; the close button reports through onClose.
 * Callbacks set with SetCallbacks are dropped in UnregisterEvents, which runs on OnDeinit.
 * ClickOnFirstAvailable relies on the rows being in the same order as the filtered hero array that
 * UpdateHeroView used.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.UI.Menu;
using BRINOLIO.UI.Mobile.MainMenu.Components.Heroes;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using Object = UnityEngine.Object;

namespace BRINOLIO.UI.Mobile.Multiplayer.HeroChooser.Components
{
	public class HeroesChooserComponent : ListComponent
	{

	    public ButtonComponent closeButton;

		/// <summary>
		/// -1 means no row is selected, so the first DoSelectHero has nothing to deselect.
		/// </summary>
		private int previousIndex = -1;
		private System.Action onClose;
		private System.Action<HeroesManager.HeroItem> onChange;

	    public override void OnInit()
	    {
	        base.OnInit();
	        this.RegisterEvents();
	        this.SetInfo(SocialUtils.GetActive().GetLocalProfile());
	    }

	    public override void OnDeinit(System.Action callback)
	    {
	        base.OnDeinit(callback);
	        this.UnregisterEvents();
	    }
        
	    public void RegisterEvents()
	    {

	        var profile = SocialUtils.GetActive().GetLocalProfile();

	        // The one-argument UpdateHeroView is the handler, so profile events rebuild the list
	        // with selectedId -1.
	        profile.AddCallback(CallbackEventType.HeroBought, UpdateHeroView);
	        profile.AddCallback(CallbackEventType.HeroLevelChanged, UpdateHeroView);

	        if (this.closeButton != null)
            {
	            this.closeButton.SetCallback(this.DoClose);
	        }

	    }

	    public void UnregisterEvents()
	    {
	        
            var profile = SocialUtils.GetActive().GetLocalProfile();
            
            profile.RemoveCallback(CallbackEventType.HeroBought, UpdateHeroView);
            profile.RemoveCallback(CallbackEventType.HeroLevelChanged, UpdateHeroView);

	        this.onChange = null;
	        this.onClose = null;

	    }

		public void SetInfo(IProfile profile)
		{
			this.UpdateHeroView(profile);
		}

		public void SetInfo(IProfile profile, int selectedId)
		{
			this.UpdateHeroView(profile, selectedId);
		}

        public void UpdateHeroView(IProfile profile)
	    {

	        this.UpdateHeroView(profile: profile, selectedId: -1);

	    }

		/// <summary>
		/// Each row has its old callbacks removed before setup so reused rows do not fire stale
		/// handlers. Only rows whose SetInfo returns true get a click handler that selects them.
		/// </summary>
		public void UpdateHeroView(IProfile profile, int selectedId)
		{

			var heroes = HeroesManager.GetItems(x => x.info.clientId > 0);
			this.SetItems<HeroesChooserItemComponent>(heroes.Length, (item, index) => {

				var heroItem = heroes[index];

			    item.RemoveAllCallbacks();
			    if (item.SetInfo(profile, heroItem, false) == true)
			    {

			        item.SetCallback(() =>
			        {

			            this.DoSelectHero(index, heroItem);

			        });

			    }

			});

		}

		/// <summary>
		/// ForEach cannot be broken out of, so found makes every row after the first playable hero
		/// return early. If no hero can play, row 0 is clicked anyway.
		/// </summary>
		public void ClickOnFirstAvailable(IProfile profile)
		{

			var found = false;
			var heroes = HeroesManager.GetItems(x => x.info.clientId > 0);
			this.ForEach<HeroesChooserItemComponent>((item, index) =>
			{

				if (found == true) return;
				
				var heroItem = heroes[index];
				var profileHero = profile.GetHeroItem(heroItem.info.clientId);
				if (profileHero.CanPlay() == true)
				{

					Debug.Log("Autoclick: " + profileHero.info.clientId);
					item.Click();
					found = true;

				}
				
			});

			if (found == false)
			{

				Debug.LogWarning("Hero not found: Select first");
				this.GetItem<HeroesChooserItemComponent>(0).Click();

			}
			
		}

		/// <summary>
		/// Reselecting the current index returns early, so onChange does not fire twice. Example:
		/// with previousIndex 2, selecting 5 turns row 2 off, turns row 5 on, stores 5 and reports
		/// the hero at 5.
		/// </summary>
		public void DoSelectHero(int index, HeroesManager.HeroItem heroItem)
		{

			if (this.previousIndex == index) return;

			Debug.Log("DoSelectHero: " + index);

			if (this.previousIndex >= 0)
            {
                this.GetItem<HeroesChooserItemComponent>(this.previousIndex).SetSelectedState(false);
            }
            this.GetItem<HeroesChooserItemComponent>(index).SetSelectedState(true);
            this.previousIndex = index;

			if (this.onChange != null)
            {
                this.onChange(heroItem);
            }

		}

	    public void DoClose()
	    {

	        if (this.onClose != null)
	        {

	            this.onClose();

	        }

	    }

		public void SetCallbacks(System.Action onClose, System.Action<HeroesManager.HeroItem> onChange)
		{

			this.onClose = onClose;
			this.onChange = onChange;

		}

	}

}
