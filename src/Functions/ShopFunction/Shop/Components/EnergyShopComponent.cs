/*
 * Declares the energy section of the shop: three linked sub-components and one navigation entry,
 * with no behaviour of its own.
 */
#region Namespace
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
#endregion
namespace BRINOLIO.Functions.ShopFunction.Shop.Components {
	public class EnergyShopComponent : WindowComponent {
		#region Variables
		public LinkerComponent videoLinker;
		public LinkerComponent chargeLinker;
		public LinkerComponent subscriptionLinker;
		private IWindowNavigation firstActive;
		#endregion
	}
}
