/*
 * Extends the things list with a detail panel for the selected thing. Init stores the profile and
 * a slot-assignment callback, resolves the action buttons through their linkers and draws the
 * panel. Picking a cell (wired by RefreshItems) stores selectedThing and redraws the panel. The
 * panel loads the thing's own view prefab and shows the put-in-slot action only for the local
 * user's own profile and a thing not yet in a slot. It also shows a custom action when that view
 * offers one.
 */
using System;
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.Menu.ProfilePopup.Components
{

	public class ThingsComponent : ThingsListComponent
	{
		public WindowComponent selectedContainer;
		public WindowComponent notSelectedContainer;

		private ButtonComponent selectedAction;
		public LinkerComponent selectedActionLinker;

		private ButtonComponent selectedCustomAction;
		public LinkerComponent selectedCustomActionLinker;

		public Things.ThingsSlotsComponent slots;
		
		public LinkerComponent selectedElement;
		public TextComponent selectedText;

		private IProfile profile;

		private ProfileThings.ProfileThing selectedThing;

		/// <summary>
		/// Receives the slot id, the thing and a completion action; running the completion calls
		/// UpdateInfo to redraw.
		/// </summary>
		private Action<int, ProfileThings.ProfileThing, Action> callback;

		public void Init(IProfile profile, Action<int, ProfileThings.ProfileThing, Action> callback)
		{
			this.profile = profile;
			this.callback = callback;
			this.selectedThing = null;
			
			// Init must run before any button click, since both action buttons are resolved and
			// wired here.
			this.selectedActionLinker.Get(out this.selectedAction);
			this.selectedAction.SetCallback(this.OnActionClick);
			
			this.selectedCustomActionLinker.Get(out this.selectedCustomAction);
			this.selectedCustomAction.SetCallback(this.OnCustomActionClick);

			// selectedThing was just cleared, so this shows notSelectedContainer.
			this.UpdateInfo(this.profile.things);
		}

		public void RefreshItems()
		{
			// The current selection is passed back in so its cell is rebuilt in the disabled,
			// selected state.
			this.SetInfo(this.profile.things, this.selectedThing, this.OnSelect);
		}

		public void OnSelect(ProfileThings.ProfileThing thing)
		{
			this.selectedThing = thing;
			this.UpdateInfo(this.profile.things);
		}

		private void OnCustomActionClick()
		{
			// The custom action goes to the view that UpdateInfo loaded into selectedElement for
			// the current thing.
			var component = this.selectedElement.Get<ThingItemComponent>();
			component.DoCustomAction(this.selectedThing);
		}

		private void OnActionClick()
		{
			var things = this.profile.things;
			// The slot picker opens only for a thing not already in a slot; otherwise the click
			// does nothing.
			if (things.IsContainsInSlot(this.selectedThing) == false)
			{
				this.slots.SetInfo(things, this.selectedThing, (slotId, thing) => {
					
					this.slots.Hide();
					this.selectedAction.Hide();
					
					if (this.callback != null) this.callback(slotId, thing, () => { this.UpdateInfo(things); });
				});
				
				this.slots.Show();
			}
		}
		
		public override void UpdateInfo(ProfileThings things)
		{
			base.UpdateInfo(things);

			if (this.selectedThing != null)
			{
				// isMe is true when the local profile at index 0 has the same server user id as
				// the shown profile.
				bool isMe = SocialUtils.GetActive().GetLocalProfile(0).serverUserId == this.profile.serverUserId;
				
				// The view is swapped only after the element finishes hiding. The old prefab is
				// unloaded, prefabResource is set to the selected thing's view, and Get builds the
				// new one. Its null onClick leaves that copy without a click callback.
				this.selectedElement.Hide(() => {
					
					this.selectedElement.Unload();
					this.selectedElement.prefabResource = this.selectedThing.info.view;
					var elem = this.selectedElement.Get<ThingItemComponent>();
					elem.SetInfo(things, this.selectedThing, null);
					this.selectedText.SetText(this.selectedThing.description);
					this.selectedAction.ShowHide(isMe == true && things.IsContainsInSlot(this.selectedThing) == false);
					if (elem.HasCustomAction(this.selectedThing) == true)
					{
						this.selectedCustomAction.Show();
						this.selectedCustomAction.SetText(elem.GetCustomActionCaption(this.selectedThing));
					}
					else
					{
						this.selectedCustomAction.Hide();
					}
					
					this.selectedElement.Show();
				});

				// These run at once, before the hide callback completes, so the containers switch
				// while the element is still being replaced.
				this.selectedContainer.Show();
				this.notSelectedContainer.Hide();
			}
			else
			{
				this.selectedContainer.Hide();
				this.notSelectedContainer.Show();
			}
		}
	}
}
