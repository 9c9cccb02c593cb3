/*
 * Shows the hero collection as a carousel page, with one list entry for each hero that has a
 * positive clientId. Event hooks go on the first local profile of the active social platform when
 * the component initialises and come off again when it is deinitialised. A hero purchase, level
 * change or card change rebuilds the list, and so does every show. Tapping an entry opens the
 * craft screen for that hero through the main menu.
 */
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using System;

using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.MainMenu.Components.Heroes
{
	public class HeroesComponent : CarouselItemComponentBase
	{
		public ListComponent list;

		public HeroesComponent() {}

		public override void OnInit()
		{
			base.OnInit();

			// Subscribing here and unsubscribing in OnDeinit keeps exactly one set of profile
			// callbacks alive for the component's lifetime.
			RegisterEvents();
		}

		public override void OnDeinit(Action callback)
		{
			base.OnDeinit(callback);
			
			// Removal passes the same method group that was added, so the handlers it detaches
			// match the ones RegisterEvents attached.
			UnregisterEvents();
		}

		public override void OnShowBegin()
		{
			base.OnShowBegin();
			
			ILocalProfile profile = SocialUtils.GetActive().GetLocalProfile(0);
			// Rebuilding on each show covers any profile changes made while the page was hidden.
			SetInfo(profile);
		}

		public void RegisterEvents()
		{
			ILocalProfile profile = SocialUtils.GetActive().GetLocalProfile(0);
			profile.AddCallback(CallbackEventType.HeroBought, UpdateHeroView);
			profile.AddCallback(CallbackEventType.HeroLevelChanged, UpdateHeroView);
			profile.AddCallback(CallbackEventType.HeroCardsChanged, UpdateHeroView);
		}
		
		public void UnregisterEvents()
		{
			ILocalProfile profile = SocialUtils.GetActive().GetLocalProfile(0);
			profile.RemoveCallback(CallbackEventType.HeroBought, UpdateHeroView);
			profile.RemoveCallback(CallbackEventType.HeroLevelChanged, UpdateHeroView);
			profile.RemoveCallback(CallbackEventType.HeroCardsChanged, UpdateHeroView);
		}
		
		public void SetInfo(IProfile profile)
		{
			UpdateHeroView(profile);
		}

		public void UpdateHeroView(IProfile profile)
		{
			// Heroes with clientId 0 or below are left out of the list.
			HeroesManager.HeroItem[] heroes = HeroesManager.GetItems(x => x.info.clientId > 0);
			list.SetItems<HeroItemComponent>(heroes.Length, (item, index) => {
				HeroesManager.HeroItem heroItem = heroes[index];
				// Clears any callback left on the entry from an earlier fill before it is given
				// new data.
				item.RemoveAllCallbacks();
				// Only entries whose SetInfo returns true become tappable; the others keep no
				// callback.
				if (item.SetInfo(profile, heroItem, true) == true)
				{
					item.SetCallback(() => DoSelectHero(item, heroItem));
				}
			});
		}
		
		public void DoSelectHero(HeroItemComponent item, HeroesManager.HeroItem heroItem)
		{
			Debug.Log(heroItem.info);
			ILocalProfile profile = SocialUtils.GetActive().GetLocalProfile(0);
			// FlowCraft may return null, in which case nothing is shown.
			BRINOLIO.UI.Mobile.Craft.Craft.CraftScreen screen = GetWindow<MainMenuScreen>().FlowCraft(profile.GetHeroItem(heroItem.info));
			if (screen != null)
			{
				screen.ShowAfterAnimation();
			}
		}
	}
}
