/*
 * Console commands that read and change campaign progress stored in local profile 0 of the active
 * social platform. Reads go through GetLocalProfile. Writes go through GetLocalProfileForEdit and
 * are then saved with SaveBinData. Inactive gives CampaignManager a callback, so its completion
 * line appears after the work finishes.
 */
using System;
using BRINOLIO.Database.Managers;
using BRINOLIO.Database;
using BRINOLIO.Menu.CampaignTab.Components.Map;

namespace BRINOLIO.Managers.Console.SubModules
{
    [Alias("cam"), AccessLevel(AccessGroup.Admin)]
    public class Campaign : SubModuleBase
    {
        [Executable, Help("Set campaign state inactive")]
        public string Inactive()
        {
            screen.AddLine("Waiting...");
            // "Waiting..." is printed first, and "Completed!" only when CampaignManager invokes
            // the callback.
            CampaignManager.SetInactive(() => screen.AddLine("Completed!"), resetMap: true);
            return string.Empty;
        }

        [Executable, Help("Shows completed states")]
        public string Completed()
        {
            screen.AddLine("Completed:");

            // Progress is multiplied by 100 for display, so 0.25 prints as 25%.
            screen.AddLine("All campaign progress: " + SocialUtils.GetActive().GetLocalProfile(0).binData.campaign.GetProgress() * 100.0f + "%");

            var groups = CampaignManager.GetCampaignMapInfoGroups();
            for (int i = 0; i < groups.Length; i++)
            {
                screen.AddLine("Group " + i + " campaign progress: " + SocialUtils.GetActive().GetLocalProfile(0).binData.campaign.GetProgress(groups[i]) * 100.0f + "%");
            }

            foreach (var completedItem in SocialUtils.GetActive().GetLocalProfile(0).binData.campaign.GetCompleted())
            {
                // synced is printed as the inverse of waitForSync.
                screen.AddLine(string.Format("ID: {0}, stars: {1}, synced: {2}", completedItem.mapId, completedItem.stars, !completedItem.waitForSync));
            }

            return string.Empty;
        }

        [Executable, Help("Unlock [mapIndex] map in [groupId] campaign group")]
        public string UnlockMap(int groupId, int mapIndex, AIComplexity complexity = AIComplexity.Any)
        {
            var group = CampaignManager.GetCampaignMapInfoById(groupId);
            var points = group.GetView().points;
            // mapIndex indexes the group's view points directly, with no range check in this code.
            var point = points[mapIndex];

            // Stars are read before the map is marked completed and are then added as gold. For
            // example, 3 stars grant 3 gold.
            int stars = SocialUtils.GetActive().GetLocalProfile(0).binData.campaign.GetStars(point.map, complexity);
            UnityEngine.Debug.LogWarning("OFFLINE ADDED STARS: " + stars);

            SocialUtils.GetActive().GetLocalProfileForEdit(0).AddResources(new SocialPlatforms.CostResources() { gold = stars });
            // The final true argument is passed here and in UnlockGroup, while SetComplete passes
            // false.
            SocialUtils.GetActive().GetLocalProfileForEdit(0).binData.campaign.SetCompleted(group.groupId, point.map, complexity, true);
            SocialUtils.GetActive().GetLocalProfileForEdit(0).SaveBinData();

            screen.AddLine("Unlocked!");

            return string.Empty;
        }

        [Executable, Help("Unlock levels in [groupId] campaign group")]
        public string UnlockGroup(int groupId, AIComplexity complexity = AIComplexity.Any)
        {
            var group = CampaignManager.GetCampaignMapInfoById(groupId);
            var points = group.GetView().points;

            foreach (var point in points)
            {
                int stars = SocialUtils.GetActive().GetLocalProfile(0).binData.campaign.GetStars(point.map, complexity);
                UnityEngine.Debug.LogWarning("OFFLINE ADDED STARS: " + stars);

                SocialUtils.GetActive().GetLocalProfileForEdit(0).AddResources(new SocialPlatforms.CostResources() { gold = stars });
                // Every point in the group is marked inside the loop, and the profile is saved
                // once after it.
                SocialUtils.GetActive().GetLocalProfileForEdit(0).binData.campaign.SetCompleted(group.groupId, point.map, complexity, true);
            }

            SocialUtils.GetActive().GetLocalProfileForEdit(0).SaveBinData();
            screen.AddLine("Unlocked!");

            return string.Empty;
        }

        [Executable, Help("Set progress to 100%")]
        public string SetComplete()
        {
            foreach (var map in DatabaseManager.GetFiltered<MapBaseInfo>(x => !x.preferences.multiplayer))
            {
                // Every map that is not multiplayer is marked completed in group 1 at Expert.
                // Unlike the unlock commands, this grants no gold.
                SocialUtils.GetActive().GetLocalProfileForEdit(0).binData.campaign.SetCompleted(1, map, AIComplexity.Expert, false);
            }
            // The completed list is printed before the profile is saved.
            this.Completed();
            SocialUtils.GetActive().GetLocalProfileForEdit(0).SaveBinData();
            return string.Empty;
        }

        [Executable, Help("Reset progress")]
        public string ResetProgress()
        {
            // The campaign data is reset and then saved immediately so that the reset persists.
            SocialUtils.GetActive().GetLocalProfileForEdit(0).binData.campaign.Reset();
            SocialUtils.GetActive().GetLocalProfileForEdit(0).SaveBinData();
            screen.AddLine("Reseted!");
            return string.Empty;
        }
    }
}
