using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.Mobile.Craft.Craft;
using BRINOLIO.UI.Mobile.MainMenu;
using BRINOLIO.UI.Mobile.RequestPopup;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.Analytics;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Managers
{
    public class PurchasesManager : BaseManager<PurchasesManager>, IResourceReference
    {
        public static void LoadFairData(Action callback, Action<IResponse> onFailed)
        {
            NetworkManager.GetShopFair((result) =>
            {
                if (result.WithError())
                {
                    onFailed(result);
                }
                else
                {
                    SetSecondsForCardsChange(result.data.validSec);
                    SocialUtils.GetActive().GetLocalProfileForEdit().SetShop(result.data);
                }
                callback();
            });
        }

        private UserShopTO userShop;
        private ShopTO shop;
        private StoreService storeService;
        public static void OnOfflineModeChanged(bool offlineMode)
        {
            if (instance.storeService != null)
                instance.storeService.OnOfflineModeChanged(offlineMode);
        }

        private Database.ShopInfo[] items;

        public static Database.ShopInfo GetInfo(int clientId)
        {
            return instance.items.FirstOrDefault(x => x.clientId == clientId);
        }

        public static bool IsReady()
        {
            return instance.storeService.IsReady();
        }

        public static void InitStore(ShopTO data, Action<bool> onComplete)
        {
            if (data.avatarBorders == null)
            {
                data.avatarBorders = new ProductAvatarBorderTO[] { };
            }
            var allProducts = new List<ProductTO>();
            allProducts.AddRange(data.avatarBorders);
            allProducts.AddRange(data.campaignItems);
            allProducts.AddRange(data.gemsItems);
            allProducts.AddRange(data.starterPacks);
            instance.storeService.Init(allProducts.ToArray(), onComplete);
        }

        private Action secondsForCardsChangeEvent;
        private Action secondsForCardsChangedEvent;
        private float secondsForCardsChange;

        private Action secondsForSaleEvent;
        private Action starterPackCompletedEvent;

        private float secondsForSale;
        private float starterPackSecondsForSale;

        private void RefreshAfterPurchase(bool result, Action<bool> onComplete, int dropChestId = 0)
        {
            if (result)
            {
                NetworkManager.GetProfile((profileResponse) =>
                {
                    if (profileResponse.WithError())
                    {
                        Debug.LogError("GetProfile error");
                        if (onComplete != null)
                            onComplete(result);
                    }
                    else
                    {
                        SocialUtils.GetActive().SetLocalProfile(profileResponse.data);
                        if (profileResponse.data != null && profileResponse.data.chests != null && profileResponse.data.chests.drops != null)
                        {
                            for (int i = 0; i < profileResponse.data.chests.drops.Length; i++)
                            {
                                ChestDropResponseTO drop = profileResponse.data.chests.drops[i];
                                ChestsManager.OpenChestCustom(dropChestId, drop);
                            }
                            SocialUtils.GetActive().GetLocalProfileForEdit().chests.ClearDrops();
                        }

                        RequestShop((shop) =>
                        {
                            if (shop.WithError())
                            {
                                Debug.LogError("RequestShop error");
                                if (onComplete != null)
                                    onComplete(result);
                            }
                            else
                            {
                                if (onComplete != null)
                                    onComplete(result);
                            }
                        });
                    }
                });
            }
            else
            {
                if (onComplete != null)
                    onComplete(result);
            }
        }

        public static int GetSecondsForCardsChange()
        {
            return Mathf.FloorToInt(instance.secondsForCardsChange);
        }

        public static void SetSecondsForCardsChange(int seconds)
        {
            instance.secondsForCardsChange = seconds;
        }

        public static int GetSecondsForSale()
        {
            return Mathf.FloorToInt(instance.secondsForSale);
        }

        public static int GetStarterPackSecondsForSale()
        {
            return Mathf.FloorToInt(instance.starterPackSecondsForSale);
        }

        public static void SetSecondsForSale(int seconds)
        {
            instance.secondsForSale = seconds;
        }

        public static void RegisterSecondsForSale(Action callback)
        {
            instance.secondsForSaleEvent += callback;
        }

        public static void UnregisterSecondsForSale(Action callback)
        {
            instance.secondsForSaleEvent -= callback;
        }

        public static void RegisterSecondsForCardsChange(Action secondsForCardsChangeEvent, Action secondsForCardsChangedEvent)
        {
            instance.secondsForCardsChangeEvent += secondsForCardsChangeEvent;
            instance.secondsForCardsChangedEvent += secondsForCardsChangedEvent;
        }

        public static void UnregisterSecondsCardsChange(Action secondsForCardsChangeEvent, Action secondsForCardsChangedEvent)
        {
            instance.secondsForCardsChangeEvent -= secondsForCardsChangeEvent;
            instance.secondsForCardsChangedEvent -= secondsForCardsChangedEvent;
        }

        public static void RegisterStarterPackCompleted(Action starterPackCompletedEvent)
        {
            instance.starterPackCompletedEvent += starterPackCompletedEvent;
        }

        public static void UnregisterStarterPackCompleted(Action starterPackCompletedEvent)
        {
            instance.starterPackCompletedEvent -= starterPackCompletedEvent;
        }

        public static bool IsStarterPackAvailable()
        {
            return GetStarterPackSecondsForSale() > 0;
        }

        public void UpdateTime(float deltaTime)
        {
            if (this.starterPackSecondsForSale > 0)
            {
                this.starterPackSecondsForSale -= deltaTime;
                if (this.starterPackSecondsForSale <= 0)
                {
                    this.starterPackSecondsForSale = 0;
                    if (this.starterPackCompletedEvent != null)
                    {
                        this.starterPackCompletedEvent();
                    }
                }
            }
            if (this.secondsForSale > 0)
            {
                this.secondsForSale -= deltaTime;
                if (this.secondsForSale < 0)
                    this.secondsForSale = 0;
                if (this.secondsForSaleEvent != null)
                {
                    this.secondsForSaleEvent();
                }
            }
            if (this.secondsForCardsChange > 0)
            {
                this.secondsForCardsChange -= deltaTime;
                if (this.secondsForCardsChange < 0)
                {
                    this.secondsForCardsChange = 0;
                    LoadFairData(() =>
                    {
                        if (this.secondsForCardsChangedEvent != null)
                            this.secondsForCardsChangedEvent();
                    }, (resp) =>
                    {
                        this.secondsForCardsChange = 10;
                    });
                }

                if (this.secondsForCardsChangeEvent != null)
                {
                    this.secondsForCardsChangeEvent();
                }
            }
        }

        public static void Restore(Action<bool> onComplete)
        {
            instance.storeService.Restore((result) =>
            {
                instance.RefreshAfterPurchase(result, onComplete);
            });
        }

        public static void Purchase(ProductTO product, Action<bool> onComplete, int dropChestId = 0)
        {
            instance.storeService.Purchase(GetSecondsForSale() > 0 && !String.IsNullOrEmpty(product.idSale) ? product.idSale : product.id, 
                (result) =>
            {
                instance.RefreshAfterPurchase(result, onComplete, dropChestId);
            });
        }

        public static ProductGemsTO[] GetProductsGems()
        {
            return instance.storeService.GetProducts().OfType<ProductGemsTO>().ToArray();
        }

        public static ProductStarterPackTO GetProductStarterPack()
        {
            return instance.storeService.GetProducts().OfType<ProductStarterPackTO>().FirstOrDefault();
        }

        public static ProductCampaignTO[] GetProductsCampaign()
        {
            return instance.shop.campaignItems.OfType<ProductCampaignTO>().ToArray();
        }

        public static ProductCampaignTO GetProductByCampaignGroupId(int groupId)
        {
            return instance.storeService.GetProducts().OfType<ProductCampaignTO>().FirstOrDefault(x => x.groupId == groupId);
        }

        public static void GetProductAvatarBorders(Action<ProductAvatarBorderTO[]> onComplete)
        {
            if (instance.shop != null)
            {
                onComplete(instance.shop.avatarBorders);
            }
            else
            {
                RequestShop((result) =>
                {
                    if (!result.WithError())
                    {
                        GetProductAvatarBorders(onComplete);
                    }
                    else
                    {
                        onComplete(null);
                    }
                });
            }
        }

        public static void GetProductByCampaignGroupId(int groupId, Action<ProductCampaignTO> onComplete)
        {
            instance.RequestProductWithShop_INTERNAL<ProductCampaignTO>(
                products => products.groupId == groupId,
                onComplete
            );
        }

        public static void GetProduct(string productId, Action<ProductTO> onComplete)
        {
            instance.RequestProductWithShop_INTERNAL<ProductTO>(
                products => products.id == productId,
                onComplete
            );
        }

        void RequestProductWithShop_INTERNAL<T>(Func<T, bool> filter, System.Action<T> onComplete)
            where T : ProductTO
        {
            var products = storeService.GetProducts();
            if (products != null)
            {
                for (int i = 0; i < products.Length; i++)
                {
                    ProductTO productTO = products[i];
                    if (productTO is T)
                    {
                        T productG = productTO as T;
                        if (filter(productG))
                        {
                            onComplete(productG);
                            return;
                        }
                    }
                }
                onComplete(null);
            }
            else
            {
                RequestShop((result) =>
                {
                    if (!result.WithError())
                    {
                        RequestProductWithShop_INTERNAL(filter, onComplete);
                    }
                    else
                    {
                        onComplete(null);
                    }
                });
            }
        }

        public static string GetCost(ProductTO product)
        {
            return instance.storeService.GetCost(product.id);
        }

        public static string GetCostSale(ProductTO product)
        {
            return instance.storeService.GetCost(product.idSale);
        }

        public static bool IsPurchased(ProductTO product)
        {
            return instance.IsPurchased_INTERNAL(product);
        }

        public static bool IsAnyPurchase()
        {
            if (instance.userShop != null && instance.userShop.purchases != null)
            {
                for (int i = 0; i < instance.userShop.purchases.Length; i++)
                {
                    PurchaseTO purchaseTO = instance.userShop.purchases[i];
                    if (purchaseTO.purchased) return true;
                }
            }
            return false;
        }

        bool IsPurchased_INTERNAL(ProductTO product)
        {
            if (userShop != null && userShop.purchases != null)
            {
                for (int i = 0; i < userShop.purchases.Length; i++)
                {
                    PurchaseTO purchaseTO = userShop.purchases[i];
                    if (purchaseTO.id == product.id)
                    {
                        return purchaseTO.purchased && product.type != (byte)ProductType.Consumable;
                    }
                }
            }
            return false;
        }

        public static void RequestShop(Action<ResponseData<ShopTO>> callback)
        {
            NetworkManager.GetProductList((products) =>
            {
                if (!products.WithError())
                {
                    instance.shop = products.data;
                    NetworkManager.GetMyPurchases((purchases) =>
                    {
                        if (!purchases.WithError())
                        {
                            var p = purchases.data;
                            instance.userShop = p;
                            instance.secondsForSale = p.saleSecs;

                            var campaignItemsTO = new List<ProductCampaignTO>();
                            for (int i = 0; i < products.data.campaignItems.Length; i++)
                            {
                                ProductCampaignTO campaignItemTO = products.data.campaignItems[i];
                                for (int j = 0; j < p.purchases.Length; j++)
                                {
                                    PurchaseTO purchaseTO = p.purchases[j];
                                    if (purchaseTO.visibleInShop)
                                        if (campaignItemTO.id == purchaseTO.id)
                                        {
                                            campaignItemsTO.Add(campaignItemTO);
                                            break;
                                        }
                                }
                            }

                            Debug.Log("Campaign items: " + campaignItemsTO.Count + ", " + products.data.campaignItems.Length + " << " + p.purchases.Length);
                            products.data.campaignItems = campaignItemsTO.ToArray();

                            var starterPacksTO = new List<ProductStarterPackTO>();
                            for (int i = 0; i < products.data.starterPacks.Length; i++)
                            {
                                ProductStarterPackTO starterPackTO = products.data.starterPacks[i];

                                for (int j = 0; j < p.purchases.Length; j++)
                                {
                                    PurchaseTO purchaseTO = p.purchases[j];
                                    if (purchaseTO.visibleInShop)
                                        if (starterPackTO.id == purchaseTO.id)
                                        {
                                            instance.starterPackSecondsForSale = purchaseTO.saleSecs;
                                            starterPacksTO.Add(starterPackTO);
                                            break;
                                        }
                                }
                            }

                            Debug.Log("StarterPack items: " + starterPacksTO.Count + ", " + products.data.starterPacks.Length + " << " + p.purchases.Length);
                            products.data.starterPacks = starterPacksTO.ToArray();

                            InitStore(products.data, (initResult) =>
                            {
                                if (!initResult)
                                {
                                    Debug.LogError("[ PurchasesManager ] Initialization failed");
                                }
                                callback(products);
                            });
                        }
                        else
                        {
                            products.error = new ServerApi.Error() { code = ErrorCode.INTERNAL_ERROR };
                            callback(products);
                        }
                    });
                }
                else
                {
                    callback(products);
                }
            });
        }

        public static int GetVersion()
        {
            if (instance.shop == null)
                return 0;
            return instance.shop.version;
        }

        public override IEnumerator InitializeAfterAuth(Action callback)
        {
            bool loaded = false;
            RequestShop((result) =>
            {
                instance.items = DatabaseManager.GetFiltered<ShopInfo>(null);
                loaded = true;
            });

            while (!loaded)
                yield return false;

            loaded = false;
            LoadFairData(() =>
            {
                loaded = true;
            }, (result) =>
            {
                Debug.LogError(result.error.text);
                GameManager.RaiseError(result);
            });

            while (!loaded)
                yield return false;

            yield return base.InitializeAfterAuth(callback);

        }

        public override IEnumerator Initialize(Action callback)
        {
            OfflineManager.onModeChanged += OnOfflineModeChanged;
#if UNITY_EDITOR
            storeService = new NullStoreService();
#elif UNITY_ANDROID
            storeService = new AndroidStoreService();
#elif UNITY_IOS
            storeService = new IOSStoreService();
#endif
            return base.Initialize(callback);
        }

        public static void ShowGoToShopRequest()
        {
            WindowSystem.Show<RequestPopupScreen>((w) =>
            {
                w.OnParametersPass(RequestPopupScreen.Buttons.Button1, new LocalizationKey("MobileUI|OpenChest|NoGemsHeader"), 
                    new LocalizationKey("MobileUI|OpenChest|NoGemsText"), new LocalizationKey("MobileUI|OpenChest|GoToShopButton"), 
                    new LocalizationKey("MobileUI|OpenChest|GoToShopButton"), (button) => 
                    {
                        if (button == RequestPopupScreen.Buttons.Button1)
                        {
                            CraftScreen craft = WindowSystem.FindOpened<CraftScreen>();
                            if (craft != null)
                                craft.Hide();
                            MainMenuScreen mainMenu = WindowSystem.FindOpened<MainMenuScreen>();
                            if (mainMenu != null)
                                mainMenu.MoveToShop(null);
                        }
                    });
            });
        }

        public enum ViewLayout : byte
        {
            Vertical,
            Horizontal
        }

    }
}
