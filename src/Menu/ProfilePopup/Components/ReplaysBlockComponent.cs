/*
 * Requests a profile's battle history from the server and fills the list with one
 * ReplayItemComponent per entry. Each row gets its index for the alternating backgrounds. The
 * block's loading state starts before the request and ends when the async list fill completes, or
 * right away when the response has no list.
 */
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO;
using BRINOLIO.Managers;
using UnityEngine;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.Menu.ProfilePopup.Components
{
	public class ReplaysBlockComponent : BlockComponentBase
	{
		public ListComponent list;
		
		public override void SetInfo(IProfile profile)
		{
			base.SetInfo(profile);
			
			this.BeginLoad();

			NetworkManager.GetBattlesHistory(profile.serverUserId, (response) => {
				// The response can arrive after the popup has started closing. The handler stops
				// if the component is gone or its window is hiding or hidden, and in that case it
				// does not end the loading state.
				if (this == null || this.GetWindow() == null || this.GetWindow().GetState() == UnityEngine.UI.Windows.WindowObjectState.Hiding || this.GetWindow().GetState() == UnityEngine.UI.Windows.WindowObjectState.Hidden) return;

				if (response == null || response.data == null || response.data.list == null) {
					this.EndLoad();
					return;
				}

				var items = response.data.list;
				
				this.list.BeginLoad();
				this.list.SetItemsAsync<ReplayItemComponent>(items.Count, () => {
					
					this.list.EndLoad();
					
					this.EndLoad();
					
				}, (item, index) => {
				
					item.SetTransformAs(this.list.source);
					
					var data = items[index];
					item.SetInfo(profile.serverUserId, data, index);

				});
			});
		}
	}
}
