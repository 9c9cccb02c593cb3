/*
 * Picks which ads configuration to use at startup and starts the ads service with it. A random
 * roll against a percentage from game data decides between the default settings asset and a second
 * asset whose first item takes its keys from game data. Each item then gets its auth key and test
 * flag. Asynchronous initialization follows, with late initialization run in its callback.
 */
using System;
using System.Collections;
using BRINOLIO.Database;
using UnityEngine.UI.Windows.Plugins.Ads;
using UnityEngine.UI.Windows.Plugins.Services;

namespace BRINOLIO.Managers {

    using UnityEngine;
    using UnityEngine.UI.Windows.Plugins.GameData;

    public class AdsManager : BaseManager<AdsManager> {

        public Ads ads;
        public AdsSettings defaultSettings;
        public AdsSettings tempSettings;
    public override IEnumerator InitializeLate(Action callback)
    {
        
            this.ads = UnityEngine.UI.Windows.Plugins.Services.ServiceManager<Ads>.GetInstance();

            this.defaultSettings = Resources.Load<AdsSettings>("BRINOLIO.Modules/Ads/AdsSettings");
            this.tempSettings = Resources.Load<AdsSettings>("BRINOLIO.Modules/Ads/AdsSettingsTemp");

            this.Init();

            return base.InitializeLate(callback);

        }


        private void Init()
        {

            // The roll is between 0 and 100; e.g. a stored percentage of 30 beats the roll about
            // 30% of the time and selects the temp settings.
            var curVal = UnityEngine.Random.Range(0f, 100f);
            var reValTest =  GameDataSystem.Get("Tasks|Hood|HoodPercentage");

            if (reValTest > curVal)
            {
                this.tempSettings.items[0].iosKey = GameDataSystem.Get("Tasks|Hood|Id").ToString();
                this.tempSettings.items[0].androidKey = GameDataSystem.Get("Tasks|Hood|IdA").ToString();
                this.ads.settings = this.tempSettings;
            }
            else
            {
                this.ads.settings = this.defaultSettings;
            }
            var items = this.ads.settings.GetItems();
            for (int i = 0; i < items.Count; i++)
            {
                items[i].authKey = ((AdsServiceItem) items[i]).androidKey;
                ((AdsServiceItem) items[i]).testMode = GameDataSystem.Get(new GDBool("Tasks|Hood|HoodTest"));
            }

            // Late initialization is chained into the callback so it starts only after
            // initialization completes.
            ServiceManager<Ads>.InitializeAsync(() =>
            {

                ServiceManager<Ads>.InitializeLateAsync();

            });

        }

    }

}
