/*
 * Slides and resizes a marker bar under a chosen RectTransform with a tween, and turns its line
 * and background images on or off.
 */
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Menu.TopMenu.Components
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Components;
    using UnityEngine.UI.Windows.Plugins.Localization;
    using UnityEngine.UI.Windows.Plugins.Services;
    using ME;
    using System;
    using UnityEngine.Events;
    using UnityEngine.UI.Windows.Extensions;
    using UnityEngine.UI.Windows.Animations;
	using UnityEngine.UI.Windows.Types;
	using UnityEngine.UI.Windows.Types.ExtDataContainer.Types;
	using BRINOLIO.UI.Menu.TopMenu.Components;

	public class SelectionLineComponent : ImageComponent
	{
		public RectTransform rectTransform;
		public Image line;
		public Image back;

		/// <summary>
		/// Fixed vertical anchored position kept for both ends of every move.
		/// </summary>
		public float startY;
		
		public float duration = 1f;
		public float height = 4f;

		public ME.Ease.Type easeType = ME.Ease.Type.OutCubic;

		/// <summary>
		/// Measures rect in the parent's space and tweens x and width from the current values to
		/// that bounds; y stays at startY and height stays at height, e.g. bounds x 100..220 gives
		/// target x 100, width 120, height 4.
		/// </summary>
		public void MoveTo(RectTransform rect, bool immediately = false)
		{
			var b = RectTransformUtility.CalculateRelativeRectTransformBounds(this.rectTransform.parent, rect);


			var current = this.rectTransform.anchoredPosition;
			current.y = this.startY;

			var target = new Vector2(b.min.x, 0f);
			target.y = this.startY;

			var currentSize = this.rectTransform.sizeDelta;
			currentSize.y = this.height;

			var targetSize = new Vector2(b.size.x, b.size.y);
			targetSize.y = this.height;

			// Tweens tagged with this are removed first, so a new move never competes with an
			// earlier one still running.
			TweenerGlobal.instance.removeTweens(this);
			TweenerGlobal.instance.addTween(this, immediately == false ? this.duration : 0f, 0, 1f).ease(ME.Ease.GetByType(this.easeType)).tag(this).onUpdate((comp, value) => {
				// Unity's null check also catches a destroyed component, so a tween still running
				// after teardown stops writing to it.
				if (this == null || this.rectTransform == null) return;
				this.rectTransform.anchoredPosition = Vector2.Lerp(current, target, value);
				this.rectTransform.sizeDelta = Vector2.Lerp(currentSize, targetSize, value);
			});
		}

		public void ShowGraphics(bool showBorder, bool showBack)
		{
			if (this.line != null) this.line.enabled = showBorder;
			if (this.back != null) this.back.enabled = showBack;
		}

	}
}
