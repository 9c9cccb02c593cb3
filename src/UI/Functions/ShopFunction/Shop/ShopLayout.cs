/*
 * Serializable settings for which shop sections appear, which dynamic product ids to omit, and
 * whether to buy one product directly; ToString is the label sent with the shop-opened analytics
 * event.
 */
using BRINOLIO.ServerApi;
using System;
using System.Collections.Generic;

namespace BRINOLIO.UI.Functions.ShopFunction.Shop {
	[Serializable]
	public struct ShopLayout {
		public Boolean showStatic;
		public Boolean showDynamic;
		/// <summary>
		/// Checked against product ids when the dynamic list is built; null excludes nothing.
		/// </summary>
		public List<String> ignoreDynamic;
		public Boolean showEnergy;
		public Boolean directBuy;
		public ProductTO directBuyProduct;

		public override String ToString() {
			return String.Format("Static: {0}, Dynamic: {1}, Energy: {2}, DirectBuy: {3}", this.showStatic, this.showDynamic, this.showEnergy, this.directBuy);
		}
	}
}
