/*
 * Database entry for one campaign map, holding its enabled state, group, sorting order, profile
 * flag, image resource and the map component that GetView returns as is.
 */
using BRINOLIO.Menu.CampaignTab.Components.Map;
using BRINOLIO.User;
using UnityEngine;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Database
{
	public class CampaignMapInfo : DatabaseItemBaseInfo<BRINOLIO.Database.CampaignMapInfo>,
	                                                  IResourceReference
	{
		public bool enabled;
		public int groupId;

		public int sortingOrder;

		public UserFlags profileFlag;

		public ResourceAuto image;
		public MapComponent mapView;

		public MapComponent GetView()
		{
			return this.mapView;
		}
	}
}
