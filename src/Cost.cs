/*
 * Stores a gold amount and calls registered listeners with the new value only when an assignment
 * actually changes it; SetInfo copies another Cost's gold through that same setter.
 */
namespace BRINOLIO {
	using System;

	[Serializable]
	public class Cost {

		private System.Action<int> onGoldChanged;

		public int gold {

			get {

				return this._gold;

			}

			set {

				// Equal values return early, so assigning 5 when gold is already 5 notifies
				// nobody.
				if (this._gold != value) {

					this._gold = value;
					this.RaiseGoldChanged();

				}

			}

		}

		private int _gold;

		public void SetInfo(Cost cost) {

			this.gold = cost.gold;

		}

		public void RegisterOnGoldChanged(System.Action<int> onGoldChanged) {

			this.onGoldChanged += onGoldChanged;

		}
		
		public void UnregisterOnGoldChanged(System.Action<int> onGoldChanged) {

			this.onGoldChanged -= onGoldChanged;

		}
		
		public void RaiseGoldChanged() {

			if (this.onGoldChanged != null) {

				this.onGoldChanged.Invoke(this.gold);

			}

		}

		public override string ToString() {
			
			return string.Format("{0}G", this.gold);
			
		}

	}

}
