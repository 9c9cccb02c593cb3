/*
 * Keeps the current first-start settings record and exposes its fields through static accessors.
 * InitializeLate subscribes to test-variant changes on the active local profile and also runs the
 * handler once right away, so the record is loaded before base initialization and reloaded
 * whenever the variant changes.
 */
using System.Collections;
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using BRINOLIO.Managers.SocialPlatforms;

namespace BRINOLIO.Managers
{
	public class FirstStartManager : BaseManager<FirstStartManager>
	{
		private FirstStartInfo firstStartInfo;

		public override IEnumerator InitializeLate( System.Action callback )
		{
			SocialUtils.GetActive().GetLocalProfile().AddCallback( CallbackEventType.TestVariantChanged, OnTestVariantChanged );
			OnTestVariantChanged( SocialUtils.GetActive().GetLocalProfile() );

			return base.InitializeLate( callback );
		}

		private void OnTestVariantChanged( IProfile profile )
		{
			firstStartInfo = DatabaseManager.GetFilteredFirst<FirstStartInfo>();
		}

		/// <summary>
		/// True only when both the group and the map match the configured tutorial end point.
		/// </summary>
		public static bool IsTutorialCompleted( CampaignMapInfo groupInfo, MapBaseInfo mapInfo )
		{
			var info = instance.firstStartInfo;
			return  info.tutorialCompletedGroupId == groupInfo.groupId &&
				info.tutorialCompletedMapId == mapInfo.mapId;
		}

		/// <summary>
		/// Builds a new three-element array on each call, so callers may change it freely.
		/// </summary>
		public static int[] GetFirstMaps()
		{
			var info = instance.firstStartInfo;
			return new[] { info.mapId1, info.mapId2, info.mapId3 };
		}

		public static int GetFirstCampaignMapId()
		{
			var info = instance.firstStartInfo;
			return info.firstCampaignMissionId;
		}

		public static int GetGroupId()
		{
			return instance.firstStartInfo.groupId;
		}

		public static int GetHeroId()
		{
			return instance.firstStartInfo.heroId;
		}

		public static int GetHeroLevel()
		{
			return instance.firstStartInfo.heroLevel;
		}

		public static int GetFirstMapId()
		{
			return instance.firstStartInfo.mapId;
		}
	}
}
