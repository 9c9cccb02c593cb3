/*
 * Exposes a profile's campaign and awards data, both typed as nested interfaces of BinData.
 */
using UnityEngine.UI.Windows;
using UnityEngine;
using BRINOLIO.Database;
using BRINOLIO.ServerApi;
using BRINOLIO.UI;
using BRINOLIO.UI.Components;
using BRINOLIO.UI.Menu;
namespace BRINOLIO.Managers.SocialPlatforms {
    public interface IBinData {
        
        BinData.ICampaign campaign { get; }
        BinData.IAwards awards { get; }
        
    }

}
