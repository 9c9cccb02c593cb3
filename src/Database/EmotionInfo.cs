/*
 * Loads an emotion's audio and then its view for the HUD, keeping one hidden instance that GetView
 * returns. OnLoadLate releases the view resource while the instance stays, and OnUnload destroys
 * the instance and unloads the audio.
 */
using System;
using BRINOLIO.Gameplay.HUD;
using BRINOLIO.Managers;
using UnityEngine;
using UnityEngine.Extensions;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.Attributes;
using UnityEngine.UI.Windows.Plugins.GameData;

namespace BRINOLIO.Database
{
    public class EmotionInfo : DatabaseItem<EmotionInfo>, ILoadableResource, IResourceReference
    {
        public ResourceMono view;
        public AudioManager.State audioOnUse;

        [NonSerialized]
        private EmotionView currentView;

        public EmotionView GetView()
        {
            return this.currentView;
        }

        public ResourceBase GetResource()
        {
            return this.view;
        }

        public void OnLoad(System.Action callback)
        {
            this.audioOnUse.OnLoad(() =>
            {
                WindowSystemResources.LoadRefCounter<EmotionView>(this, asset =>
                {
                    // Only the first successful load creates an instance, and later loads keep the
                    // existing one. The instance starts inactive until something shows it.
                    if (this.currentView == default(EmotionView))
                    {
                        this.currentView = Instantiator.Instantiate(asset, true);
                        this.currentView.gameObject.SetActive(false);
                    }

                    if (callback != null) callback();
                }, () =>
                {
                    // A failed load logs an error and still calls callback, so loading goes on
                    // with currentView left as it was.
                    Debug.LogError("Emotion loading failed: " + this.name);
                    if (callback != null) callback();
                }, true);
            });
        }

        public void OnLoadLate()
        {
            WindowSystemResources.Unload(this, this.view, false);
        }

        public void OnUnload()
        {
            Instantiator.Destroy(this.currentView);
            this.currentView = null;

            this.audioOnUse.OnUnload();
        }
    }
}
