/*
 * Profile items window that hosts the items component and places items into slots through the
 * server. The profile arrives via OnParametersPass. On show, and whenever an offline-mode change
 * event arrives, the component is cleared and rebuilt, so online-only actions are decided again.
 * Placing an item sends a request, updates the local editable profile only on success, and then
 * runs the completion in either case.
 */
using System;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.UI.Mobile.Profile.Things.Components;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Modules;

namespace BRINOLIO.UI.Mobile.Profile.Things
{
    public class ThingsScreen : ThingsScreenBase
    {
        private ThingsComponent things;
        private ButtonComponent backButton;
        private IProfile profile;

        public void OnParametersPass(IProfile profile)
        {
            this.profile = profile;
        }

        public override void OnInit()
        {
            base.OnInit();
            
            this.GetLayoutComponent(out backButton);
            this.backButton.SetCallback(this.events.backButtonBehaviour.Call);
            this.GetLayoutComponent(out this.things);
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();
            
            this.OnOfflineModeChanged(SocialUtils.IsOfflineMode());
        }
        
        /// <summary>
        /// Manual events are forwarded to the base first; only offline-mode changes trigger a
        /// rebuild here.
        /// </summary>
        public override void OnManualEvent<T>(T data)
        {
            base.OnManualEvent(data);

            if (data is IOfflineModeChanged)
            {
                this.OnOfflineModeChanged((data as IOfflineModeChanged).offlineMode);
            }
        }
        
        /// <summary>
        /// The flag itself is not read; any change leads to a full rebuild.
        /// </summary>
        public void OnOfflineModeChanged(bool offlineMode)
        {
            this.UpdateAll();
        }

        public void UpdateAll()
        {
            this.SetInfo(this.profile);
        }

        public void SetInfo(IProfile profile)
        {
            // The list is cleared before Init so the rebuild does not stack new cells on old ones.
            this.things.Clear();
            this.things.Init(profile, this.DoPutThingIntoSlot);
        }

        public void DoPutThingIntoSlot(int slotId, ProfileThings.ProfileThing thing, Action callback)
        {
            Debug.Log("DoPutThingIntoSlot: " + slotId);
            NetworkManager.PutThingIntoSlot(slotId, thing.id, (response) =>
            {
                // Only a successful response updates the first local profile. The completion runs
                // even after an error, so the panel refreshes either way.
                if (response.WithError() == false) SocialUtils.GetActive().GetLocalProfileForEdit(0).PutThingIntoSlot(slotId, thing);
                callback();
            });
        }
    }
}
