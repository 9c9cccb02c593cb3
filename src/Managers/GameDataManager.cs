/*
 * Sets the game data version from ProductInfo.VERSION and starts the game data service. It then
 * waits frame by frame until that service is ready before the base initialization runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI.Windows.Plugins;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Managers
{

    public class GameDataManager : BaseManager<GameDataManager>
    {

        public override LocalizationKey GetCaption()
        {
            return new LocalizationKey(string.Format("Managers|{0}", this.GetType().Name));
        }

        public override IEnumerator Initialize(System.Action callback)
        {

            UnityEngine.UI.Windows.Plugins.GameData.GameDataSystem.SetVersion(ProductInfo.VERSION);
            // InitializeAsync is not awaited here. The following loop polls IsReady each frame
            // instead.
            UnityEngine.UI.Windows.Plugins.Services.ServiceManager<UnityEngine.UI.Windows.Plugins.GameData.GameDataSystem>.InitializeAsync();

            while (UnityEngine.UI.Windows.Plugins.GameData.GameDataSystem.IsReady() == false) yield return 0;

            yield return base.Initialize(callback);

        }

    }

}
