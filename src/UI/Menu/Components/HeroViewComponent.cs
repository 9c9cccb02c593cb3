using BRINOLIO.Database;
using UnityEngine;
using UnityEngine.Extensions;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Menu.Components
{
    /// <summary>
    /// Dissolve-animates a hero sprite and its platform together. dissolveAmount runs from 0 (fully
    /// visible) to 1 (fully dissolved); Appear tweens both toward 0 and Dissolve toward 1, starting
    /// from the current amount. Showing resets both to 1 and plays Appear, and hiding plays
    /// Dissolve.
    /// </summary>
    public class HeroViewComponent : WindowComponent
    {
		public SpriteColorFX.SpriteColorDissolve heroDissolve;

		public SpriteColorFX.SpriteColorDissolve platformDissolve;

		public Image hero;

		public Image platform;

		public float dissolveDuration = 1f;

		public void SetInfo(HeroInfo heroInfo)
		{
			// Both branches reset the dissolve to 1 so the hero starts hidden; only a non-null
			// hero gets a new sprite and an Appear tween.
			if (heroInfo == null)
			{
					this.heroDissolve.dissolveAmount = 1f;
					this.platformDissolve.dissolveAmount = 1f;
			}
			else
			{
					this.hero.sprite = heroInfo.GetIcon(BRINOLIO.Database.IconSize.Large);
					this.heroDissolve.dissolveAmount = 1f;
					this.platformDissolve.dissolveAmount = 1f;
					Appear(null, 1f);
			}
		}

		public override void OnShowBegin()
		{
			base.OnShowBegin();
			this.heroDissolve.dissolveAmount = 1f;
			this.platformDissolve.dissolveAmount = 1f;
			Appear(delegate
			{
			}, this.dissolveDuration * 0.5f);
		}

		/// <summary>
		/// With dissolveDuration 1, the hide tween lasts 0.5 seconds.
		/// </summary>
		public override void OnHideBegin()
		{
			bool flag = false;
			Dissolve(delegate
			{
			}, (!flag) ? (this.dissolveDuration * 0.5f) : 0f);
		}

		/// <summary>
		/// Cancels any running tween on this component first, so Appear and Dissolve never run at
		/// once; the callback runs on completion and also on cancellation, so a caller is notified
		/// even when a later tween interrupts this one.
		/// </summary>
		public void Appear(System.Action callback, float durationFactor = 1f)
		{
			TweenerGlobal.instance.removeTweens(this);
			TweenerGlobal.instance.addTween<HeroViewComponent>(this, this.dissolveDuration, this.heroDissolve.dissolveAmount, 0f).tag(this, null).onUpdate(delegate(HeroViewComponent obj, float value)
			{
				this.heroDissolve.dissolveAmount = value;
				this.platformDissolve.dissolveAmount = value;
			}).onComplete(delegate
			{
				if (callback != null)
				{
					callback();
				}
			}).onCancel(delegate(HeroViewComponent obj)
			{
				if (callback != null)
				{
					callback();
				}
			});
		}

		/// <summary>
		/// Lasts dissolveDuration times durationFactor; for example a duration of 2 with factor 0.5
		/// gives 1 second. Starting from the current amount lets an interrupted Appear reverse from
		/// where it stopped.
		/// </summary>
		public void Dissolve(System.Action callback, float durationFactor = 1f)
		{
			TweenerGlobal.instance.removeTweens(this);
			TweenerGlobal.instance.addTween<HeroViewComponent>(this, this.dissolveDuration * durationFactor, this.heroDissolve.dissolveAmount, 1f).tag(this, null).onUpdate(delegate(HeroViewComponent obj, float value)
			{
				this.heroDissolve.dissolveAmount = value;
				this.platformDissolve.dissolveAmount = value;
			}).onComplete(delegate
			{
				if (callback != null)
				{
					callback();
				}
			}).onCancel(delegate(HeroViewComponent obj)
			{
				if (callback != null)
				{
					callback();
				}
			});
		}
	}
}
