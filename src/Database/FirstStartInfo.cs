/*
 * Database record of first-start settings: a starting group, map and hero, the tutorial's end
 * point, three maps and a campaign mission.
 */
namespace BRINOLIO.Database
{
	public class FirstStartInfo : DatabaseItem<FirstStartInfo>
	{
		public int groupId;
		public int mapId;
		public int heroId;
		public int heroLevel;
		public int tutorialCompletedGroupId;
		public int tutorialCompletedMapId;
		public int mapId1;
		public int mapId2;
		public int mapId3;
		public int firstCampaignMissionId;
	}
}
