/*
 * Profile items screen section that combines the item list with a detail panel and a slot picker.
 * Init stores the profile and the slot-placement callback, clears the selection, wires the action
 * buttons and builds the list. Selecting an item stores it and refreshes the detail panel. The
 * detail panel swaps in a fresh view of that item and decides which actions to offer. The main
 * action opens the slot picker. Choosing a slot hands the slot id, the item and a refresh action
 * to the stored callback.
 */
using System;
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.UI.Menu.Components;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.Profile.Things.Components
{
    public class ThingsComponent : ThingsListComponent
    {
        public ThingsSlotsComponent slots;


        public WindowComponent selectedContainer;
        public WindowComponent notSelectedContainer;

        /// <summary>
        /// The action buttons come from linkers in Init, so Init must run before any click or
        /// UpdateInfo.
        /// </summary>
        private ButtonComponent selectedAction;

        public LinkerComponent selectedActionLinker;
        public LinkerComponent selectedElement;
        public LinkerComponent selectedCustomActionLinker;
        private ButtonComponent selectedCustomAction;
        public TextComponent selectedText;
        
        private IProfile profile;

        /// <summary>
        /// Null means nothing is selected; UpdateInfo then shows the not-selected container.
        /// </summary>
        private ProfileThings.ProfileThing selectedThing;

        // Actions
        private Action<int, ProfileThings.ProfileThing, Action> callback;

        public void Init(IProfile profile,
                         Action<int, ProfileThings.ProfileThing, Action> callback)
        {
            this.profile = profile;
            this.callback = callback;
            
            this.selectedThing = null;
            
            this.selectedActionLinker.Get(out this.selectedAction);
            this.selectedAction.SetCallback(this.OnActionClick);
            this.selectedCustomActionLinker.Get(out this.selectedCustomAction);
            this.selectedCustomAction.SetCallback(this.OnCustomActionClick);
            
            // With selectedThing just cleared, this shows the not-selected state before the list
            // is built.
            this.UpdateInfo(this.profile.things);
            this.SetInfo(this.profile.things, this.selectedThing, this.OnSelect);
        }
        
        public void OnSelect(ProfileThings.ProfileThing thing)
        {
            this.selectedThing = thing;
            this.UpdateInfo(this.profile.things);
        }
        
        private void OnCustomActionClick()
        {
            // The custom action goes to whichever view the detail panel currently holds, which
            // UpdateInfo set for the selected item.
            this.selectedElement.Get<ThingItemComponent>().DoCustomAction(this.selectedThing);
        }
        
        private void OnActionClick()
        {
            ProfileThings things = this.profile.things;
            // The slot picker opens only for an item not already in a slot. For a slotted item the
            // press does nothing.
            if (things.IsContainsInSlot(this.selectedThing) == false)
            {
                this.slots.SetInfo(things, this.selectedThing, (int slotId, ProfileThings.ProfileThing thing) =>
                {
                    this.slots.Hide();
                    // The action button is hidden straight away and comes back only through the
                    // refresh run in the completion.
                    this.selectedActionLinker.Hide();
                    if (this.callback != null) this.callback(slotId, thing, () =>
                    {
                        this.UpdateInfo(things);
                    });
                });
                this.slots.Show();
            }
        }

        public override void UpdateInfo(ProfileThings things)
        {
            base.UpdateInfo(things);
            
            if (this.selectedThing != null)
            {
                // Items can be placed only on the user's own profile: this compares the shown
                // profile's server id with the first local profile's.
                bool isMe = SocialUtils.GetActive().GetLocalProfile(0).serverUserId == this.profile.serverUserId;
                // The detail view is rebuilt in the hide completion, so the old view is gone
                // before the new prefab is loaded.
                this.selectedElement.Hide(() =>
                {
                    this.selectedElement.Unload();
                    this.selectedElement.prefabResource = this.selectedThing.info.view;
                    ThingItemComponent item = this.selectedElement.Get<ThingItemComponent>();

                    // A null click handler keeps the detail view from reacting to presses.
                    item.SetInfo(things, this.selectedThing, null);
                    this.selectedText.SetText(this.selectedThing.description);

                    // The place action needs online mode, the user's own profile and an item not
                    // already in a slot. For example, an unslotted item on another user's profile
                    // shows no button.
                    this.selectedActionLinker.ShowHide(SocialUtils.IsOfflineMode() == false && isMe == true && things.IsContainsInSlot(this.selectedThing) == false);
                    
                    if (item.HasCustomAction(this.selectedThing) == true)
                    {
                        // The custom action depends only on online mode and on the view supporting
                        // one, not on whose profile this is.
                        this.selectedCustomActionLinker.ShowHide(SocialUtils.IsOfflineMode() == false);
                        this.selectedCustomAction.SetText(item.GetCustomActionCaption(this.selectedThing));
                    }
                    else {
                        this.selectedCustomActionLinker.Hide();
                    }

                    this.selectedElement.Show();
                }, false);
                
                this.selectedContainer.Show();
                this.notSelectedContainer.Hide();
                
            } else 
            {
                this.selectedContainer.Hide();
                this.notSelectedContainer.Show();
                
            }
            
        }

    }
}
