/*
 * Fills one award row (button, experience value, title and description) from an award item, and
 * places the row vertically by setting only the y of its anchored position.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Database;

namespace BRINOLIO.Menu.ProfilePopup.Components {

	public class AwardItemComponent : WindowComponent {

		public RectTransform rect;

        public new AwardButtonComponent button;
		public TextComponent valueText;
		public TextComponent caption;
        public TextComponent description;

		public void SetInfo(AwardsInfo.Item itemInfo, bool opened) {

			this.button.SetInfo(itemInfo, opened);
			this.valueText.SetValue(itemInfo.experience.Get());
			this.caption.SetText(itemInfo.award.title);
            this.description.SetText(itemInfo.award.description);

		}

		/// <summary>
		/// The position is in the parent's units; the awards list passes experience times its step,
		/// and x is kept unchanged.
		/// </summary>
		public void SetPosition(float position) {

			var pos = this.rect.anchoredPosition;
			pos.y = position;
			this.rect.anchoredPosition = pos;

		}

	}

}
