/*
 * Loads a hero's main texture into an image and cancels any tweens running on this component
 * first. A null hero leaves the image as it was.
 */
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.Database;

using System;

using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.MainMenu.Components.MpRating
{
	public class HeroViewComponent : WindowComponent
	{
		public bool loadMovie = true;
		public ImageComponent image;

		public void SetInfo(HeroInfo heroInfo, Action onLoaded = null)
		{
			if (heroInfo == null)
			{
				return;
			}
			TweenerGlobal.instance.removeTweens(this);
			// The onLoaded callback is passed to the image only when loadMovie is false.
			if (loadMovie == true)
			{
				image.SetImage(heroInfo.mainTextureResource);
			}
			else
			{
				image.SetImage(heroInfo.mainTextureResource, null, onLoaded);
			}
		}
	}
}
