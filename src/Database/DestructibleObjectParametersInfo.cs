/*
 * Loads and holds a single instance of a destructible object's view. OnLoad instantiates the view
 * only when none is held, and then drops its resource reference because the instance is kept. The
 * callback runs on both success and failure. OnUnload lets the view unload itself before
 * destroying it and clearing the field.
 */
using System;
using BRINOLIO.Gameplay.Scene;
using UnityEngine;
using UnityEngine.Extensions;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.Attributes;
using UnityEngine.UI.Windows.Plugins.GameData;

namespace BRINOLIO.Database
{
	public class DestructibleObjectParametersInfo : DatabaseItem<DestructibleObjectParametersInfo>, IResourceReference
    {
        [Header("Visual")]
        public ResourceMono viewResource;

        [NonSerialized]
        public DestructibleObjectView tempView;

        public void OnLoad(System.Action callback)
        {
            WindowSystemResources.LoadRefCounter<DestructibleObjectView>(this, this.viewResource, (DestructibleObjectView view) =>
            {
                if (this.tempView == default(DestructibleObjectView))
                {
                    this.tempView = Instantiator.Instantiate(view, true);
                    WindowSystemResources.Unload(this, this.viewResource, false);
                }

                if (callback != null) callback();
            }, () =>
            {
                if (callback != null) callback();
            }, true);
        }

        public void OnUnload()
        {
            if (this.tempView != default(DestructibleObjectView))
            {
                this.tempView.OnUnload();
                Instantiator.Destroy(this.tempView);
            }

            this.tempView = null;
        }
    }
}
