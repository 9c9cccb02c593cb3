/*
 * Holds one award set. Each Item pairs an experience threshold with an award, and defaultOpened
 * lists awards that are owned without being earned. The queries walk items in array order, and the
 * GetAwards overloads fill and return one shared list that the next call clears.
 */
namespace BRINOLIO.Database {
using System.Linq;
using UnityEngine;
using UnityEngine.UI.Windows.Plugins;
using UnityEngine.UI.Windows.Plugins.GameData;

public class AwardsInfo : DatabaseItem<AwardsInfo> {

    [System.Serializable]
    public class Item {

        public GDInt experience;
        public AwardInfo award;

        /// <summary>
        /// True when the given list holds this item's award.
        /// </summary>
        public bool Contains(System.Collections.Generic.List<AwardInfo> myAwards) {

            if (myAwards.Contains(this.award) == true) return true;

            return false;

        }

    }

    public AwardInfo[] defaultOpened;
    public Item[] items;
    
    public Item[] GetAwardItems() {

        return this.items;

    }
    
    /// <summary>
    /// Uniform over items and ignoring defaultOpened; Random.Range with ints excludes the upper
    /// bound.
    /// </summary>
    public int GetRandomClientId() {

        return this.items[Random.Range(0, this.items.Length)].award.clientId;

    }

    /// <summary>
    /// Returns the first item in array order whose award is not in awards, or null when every award
    /// is already present.
    /// </summary>
    public Item GetNextAwardItem(System.Collections.Generic.List<AwardInfo> awards) {

        for (int i = 0; i < this.items.Length; ++i) {

            var item = this.items[i];
            if (awards.Contains(item.award) == false) return item;

        }

        return null;

    }

    /// <summary>
    /// Reused by both GetAwards overloads: the returned list is this field, so a caller must copy
    /// it before calling either overload again on this set.
    /// </summary>
    private System.Collections.Generic.List<AwardInfo> tempList = new System.Collections.Generic.List<AwardInfo>();
    public System.Collections.Generic.List<AwardInfo> GetAwards(int experience) {
        
        this.tempList.Clear();

        // The threshold is inclusive: with thresholds 100 and 200, experience 150 yields the first
        // award only, and 200 yields both.
        var awards =
            from x in this.items 
            where x.experience.Get() <= experience 
            select x.award;

        foreach (var award in awards) {
            
            this.tempList.Add(award);
            
        }

        return this.tempList;

    }
    
    public System.Collections.Generic.List<AwardInfo> GetAwards() {
        
        this.tempList.Clear();

        var awards =
            from x in this.items 
            select x.award;

        foreach (var award in awards) {
            
            this.tempList.Add(award);
            
        }

        return this.tempList;

    }

    /// <summary>
    /// Searches earned items first, then defaultOpened; the first match wins, and null means the id
    /// is in neither.
    /// </summary>
    public AwardInfo GetAwardByClientId(int clientId) {

        foreach (var item in this.items) {

            if (item.award.clientId == clientId) return item.award;

        }

        foreach (var item in this.defaultOpened) {
            
            if (item.clientId == clientId) return item;
            
        }

        return null;

    }

}
}
