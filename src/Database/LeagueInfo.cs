/*
 * Database entry for one league: a localized title, a highlight resource, a pair of bound values,
 * and whether the league appears in lists.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.GameData;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Database {

    public class LeagueInfo : DatabaseItemResourceBaseInfo<LeagueInfo> {
        
        public LocalizationKey titleWhere;
        public ResourceAuto highlight;
        public GDInt fromValue;
        public GDInt toValue;
        public bool visibleInList = true;

    }
    
}
