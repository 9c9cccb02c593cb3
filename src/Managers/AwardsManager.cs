/*
 * Grants and queries awards for the local player. On login it subscribes to the profile's
 * experience-changed event. Each change compares the awards reachable at the old and new
 * experience and asks the server to complete the new ones, updating resources and the saved
 * completed set on success. Ownership means the completed ids resolved against all loaded award
 * sets, plus every set's defaultOpened awards, and the lock and filter checks go through that
 * list.
 */
namespace BRINOLIO.Managers {
using UnityEngine;
using System.Linq;
using BRINOLIO.Database;
using System.Collections.Generic;
using BRINOLIO.Managers.SocialPlatforms;
using System.Runtime.CompilerServices;
using UnityEngine.UI.Windows;
using System.Collections;
using System;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Database.Managers;
using BRINOLIO.UI.Mobile.NewLevel;
using ServerApi;

public static class AwardsUtilities {

    /// <summary>
    /// Extension form of FilterMaps, keeping only maps that an owned award unlocks.
    /// </summary>
    public static BRINOLIO.Database.MapBaseInfo[] FilterByAwards(this BRINOLIO.Database.MapBaseInfo[] maps) {

        return AwardsManager.FilterMaps(maps);

    }

}

public class AwardsManager : BaseManager<AwardsManager> {
    
    public AwardsInfo[] items;

    public override IEnumerator InitializeLate(Action callback) {
        
        // Award sets are loaded from the database during late initialization, so the static
        // queries depend on it having run.
        this.items = DatabaseManager.GetFiltered<AwardsInfo>();

        return base.InitializeLate(callback);
        
    }

    public override IEnumerator InitializeAfterAuth(Action callback) {
        
        // Removing before adding keeps a single subscription if this runs again, and raising the
        // event at once checks awards for the current experience right after login.
        SocialUtils.GetActive().GetLocalProfile().RemoveCallback(CallbackEventType.ExperienceChanged, this.OnMyExperienceChanged);
        SocialUtils.GetActive().GetLocalProfile().AddCallback(CallbackEventType.ExperienceChanged, this.OnMyExperienceChanged);
        SocialUtils.GetActive().GetLocalProfile().RaiseCallback(CallbackEventType.ExperienceChanged);

        return base.InitializeAfterAuth(callback);
        
    }

    public void OnMyExperienceChanged(SocialPlatforms.IProfile userInfoBase) {

        Debug.Log("AwardsManager: Check Awards, " + userInfoBase.experiencePreviousValue + ", " + userInfoBase.experience);
        
        var awards = AwardsManager.GetNewAwards(userInfoBase.experiencePreviousValue, userInfoBase.experience);
        foreach (var award in awards) {

            // The profile is cast to ILocalProfile here; SetAwardCompleted further needs it to be
            // a LocalProfile.
            AwardsManager.SetAwardCompleted(userInfoBase as ILocalProfile, award);

        }

    }

    public static void SetAwardCompleted(ILocalProfile userInfo, AwardInfo awardInfo) {

        var profileEdit = (userInfo as LocalProfile);

        // Only awards with inDatabase set go to the server; no other award is marked complete
        // here.
        if (awardInfo.inDatabase == true) {
            
            NetworkManager.TryToCompleteAward(
                awardInfo.clientId, 
                (resp) => {

                    // On a successful response the server's gold and gems are added, the award is
                    // marked completed and the binary data saved, all before any popup shows.
                    if (resp.WithError() == false) {

                        profileEdit.AddResources(new CostResources(resp.data.gold, resp.data.gems));

                        profileEdit.binData.awards.SetCompleted(awardInfo);
                        profileEdit.SaveBinData();

                        if (awardInfo.showPopup == true) {
                            
                            WindowSystem.Show<BRINOLIO.UI.Mobile.NewLevel.NewLevelScreen>((x) => x.OnParametersPass(userInfo, awardInfo));
                            
                        }

                    }
                    
                });

        }

    }

    /// <summary>
    /// Picks a random award in each set and then one of those picks, so each set is equally likely
    /// regardless of its size.
    /// </summary>
    public static int GetRandomClientId() {

        var list = new System.Collections.Generic.List<int>();
        for (int i = 0; i < AwardsManager.instance.items.Length; ++i) {
            
            list.Add(AwardsManager.instance.items[i].GetRandomClientId());
            
        }
        
        return list[UnityEngine.Random.Range(0, list.Count)];

    }

    /// <summary>
    /// Returns the first unowned award by set order, then by item order inside a set; null when all
    /// are owned.
    /// </summary>
    public static AwardsInfo.Item GetNextAward() {

        var awards = AwardsManager.GetMyAwards();
        for (int i = 0; i < AwardsManager.instance.items.Length; ++i) {
            
            var item = AwardsManager.instance.items[i].GetNextAwardItem(awards);
            if (item != null) return item;

        }

        return null;

    }

    public static System.Collections.Generic.List<AwardInfo> GetMyAwards() {

        var list = new System.Collections.Generic.List<AwardInfo>();

        var ids = SocialUtils.GetActive().GetLocalProfile().binData.awards.GetCompleted();
        
        foreach (var id in ids) {
            
            var award = AwardsManager.GetAwardByClientId(id);
            if (award != null) {
                
                list.Add(award);
                
            }
            
        }

        // Default-opened awards of every set are always counted as owned, with no server record
        // needed.
        foreach (var set in AwardsManager.instance.items) {

            list.AddRange(set.defaultOpened);

        }
        
        return list;

    }

    private System.Collections.Generic.List<AwardInfo> awardsTemp = new System.Collections.Generic.List<AwardInfo>();
    /// <summary>
    /// GetAwardsByExperience returns the same shared list each call, so ToArray copies the
    /// old-experience result before the second call clears it.
    /// </summary>
    private static System.Collections.Generic.List<AwardInfo> GetNewAwards(int oldExperience, int newExperience) {
        
        var list = new System.Collections.Generic.List<AwardInfo>();

        // When both values are 0, nothing counts as previously reached, so threshold-0 awards
        // become candidates; otherwise only thresholds crossed between old and new count. Example:
        // thresholds 100 and 200, old 150 and new 250 give the 200 award only, unless it is
        // already completed.
        var existsAwards = oldExperience != 0 || newExperience != 0 ? AwardsManager.GetAwardsByExperience(oldExperience).ToArray() : new BRINOLIO.Database.AwardInfo[0];

        var newAwards = AwardsManager.GetAwardsByExperience(newExperience).ToArray();
        foreach (var item in newAwards) {

            if (existsAwards.Contains(item) == false && AwardsManager.IsCompleted(item) == false) {

                list.Add(item);

            }

        }

        return list;

    }
    
    public static AwardInfo GetAwardByClientId(int clientId) {

        for (int i = 0; i < AwardsManager.instance.items.Length; ++i) {
            
            var set = AwardsManager.instance.items[i].GetAwardByClientId(clientId);
            if (set != null) return set;
            
        }

        return null;

    }

    /// <summary>
    /// Concatenates every set's matches into awardsTemp, which the next call clears; callers keep
    /// the result only by copying it.
    /// </summary>
    public static System.Collections.Generic.List<AwardInfo> GetAwardsByExperience(int experience) {

        AwardsManager.instance.awardsTemp.Clear();
        for (int i = 0; i < AwardsManager.instance.items.Length; ++i) {

            var set = AwardsManager.instance.items[i].GetAwards(experience);
            AwardsManager.instance.awardsTemp.AddRange(set);

        }

        return AwardsManager.instance.awardsTemp;

    }

    public static System.Collections.Generic.List<AwardsInfo.Item> GetAllAwardItems() {

        var list = new System.Collections.Generic.List<AwardsInfo.Item>();
        AwardsManager.instance.awardsTemp.Clear();
        for (int i = 0; i < AwardsManager.instance.items.Length; ++i) {

            var set = AwardsManager.instance.items[i].GetAwardItems();
            list.AddRange(set);

        }

        return list;

    }

    public static bool IsCompleted(AwardInfo awardInfo) {

        return SocialUtils.GetActive().GetLocalProfile().binData.awards.IsCompleted(awardInfo);
        
    }
    
    public static bool IsModLocked(Gameplay.Modules.Mods.ModType modType) {
        
        // None is never locked; any other mod stays locked until some owned award's enabled mod
        // section shares a bit with it.
        if (modType == Gameplay.Modules.Mods.ModType.None) return false;
        
        var list = AwardsManager.GetMyAwards();
        for (int i = 0; i < list.Count; ++i) {
            
            if (list[i].HasModUnlocked(modType) == true) {
                
                return false;
                
            }
            
        }

        return true;
        
    }

    public static bool IsMenuLocked(AwardsMenuLock lockedItem) {
        
        // Same rule for menu tabs: None is open, and any owned award whose enabled tab section
        // covers a bit unlocks the tab.
        if (lockedItem == AwardsMenuLock.None) return false;

        var list = AwardsManager.GetMyAwards();
        for (int i = 0; i < list.Count; ++i) {
            
            if (list[i].HasMenuUnlocked(lockedItem) == true) {
                
                return false;
                
            }
            
        }

        return true;

    }

    /// <summary>
    /// Returns false when an owned award unlocks the map, as IsModLocked and IsMenuLocked do.
    /// </summary>
    public static bool IsMapLocked(MapBaseInfo mapInfo) {

        var list = AwardsManager.GetMyAwards();
        for (int i = 0; i < list.Count; ++i) {
            
            if (list[i].HasMapUnlocked(mapInfo) == true) {
                
                return false;
                
            }
            
        }

        return true;

    }

    /// <summary>
    /// The result keeps owned-award order, then input map order for each award, without duplicates;
    /// maps no owned award unlocks are dropped, so an empty award list returns an empty array.
    /// </summary>
    public static BRINOLIO.Database.MapBaseInfo[] FilterMaps(BRINOLIO.Database.MapBaseInfo[] maps) {

        var list = new System.Collections.Generic.List<MapBaseInfo>();
        var awards = AwardsManager.GetMyAwards();
        for (int i = 0; i < awards.Count; ++i) {

            for (int j = 0; j < maps.Length; ++j) {

                var map = maps[j];
                if (awards[i].HasMapUnlocked(map) == true && list.Contains(map) == false) list.Add(map);

            }

        }

        return list.ToArray();

    }

}
}
