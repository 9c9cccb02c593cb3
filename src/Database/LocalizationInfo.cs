/*
 * Database entry that LocalizationManager selects by its filter and symbolsDefined flag, then
 * copies its url into the localization settings.
 */
using UnityEngine.UI.Windows;

namespace BRINOLIO.Database
{

    public class LocalizationInfo : DatabaseItem<LocalizationInfo>
    {
        
        public UnityEngine.UI.Windows.TargetPreferences filter;
        
        public string[] defineSymbols;
        [ReadOnly] public bool symbolsDefined = false;

        public string url;
        
    }

}
