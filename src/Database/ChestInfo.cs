/*
 * Database entry for a chest, holding its view and three opened-state icons that GetIconOpened
 * picks by size.
 */
using UnityEngine;

namespace BRINOLIO.Database
{
	public class ChestInfo : DatabaseServerItemInfo<BRINOLIO.Database.ChestInfo>
	{
		public ChestView view;

        public Sprite openedIconSmall;
		public Sprite openedIconNormal;
		public Sprite openedIconLarge;

		/// <summary>
		/// Returns null for any IconSize value other than Small, Normal or Large, or when the
		/// matching sprite is unset.
		/// </summary>
		public Sprite GetIconOpened(IconSize size)
		{
			Sprite icon = null;
			switch (size)
			{
				case IconSize.Small:
					icon = this.openedIconSmall;
                    break;
				case IconSize.Normal:
					icon = this.openedIconNormal;
					break;
				case IconSize.Large:
					icon = this.openedIconLarge;
					break;
			}

			return icon;
		}
	}
}
