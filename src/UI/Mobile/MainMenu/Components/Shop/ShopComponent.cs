/*
 * Runs the main-menu shop panel. It fills four lists: cards and chests come from the local
 * profile's shop, and gem products and the starter pack come from PurchasesManager. Each item's
 * button is wired to a buy handler. When the panel begins to show, it rebuilds everything and
 * subscribes to profile and PurchasesManager events; when hiding begins, it unsubscribes, so
 * RegisterEvents and UnregisterEvents must stay paired. Every refresh goes through SetInfo. Gem
 * and starter pack buys go through PurchasesManager behind an async loader, and card buys open a
 * popup. Chest and gold buys ask for confirmation, call NetworkManager.BuyShopFair, then adjust
 * the editable profile locally.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Plugins.Localization;

using BRINOLIO;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.Mobile.ShopCardPopup;
using BRINOLIO.UI.Mobile.ShopConfirmation;
using CallbackEventType = BRINOLIO.Managers.SocialPlatforms.CallbackEventType;

namespace BRINOLIO.UI.Mobile.MainMenu.Components.Shop
{
    public class ShopComponent : WindowComponent
    {
        /// <summary>
        /// Scrolled by MoveTo to bring a given child component into view.
        /// </summary>
        public ScrollRect scrollRect;
        /// <summary>
        /// Localization key that UpdateCardsCaption formats with the seconds left until the cards
        /// change.
        /// </summary>
        public LocalizationKey keyCardsCaption;
        public TextComponent cardsCaption;
        /// <summary>
        /// Filled from profile.shop.GetCards; the next three lists come from
        /// PurchasesManager.GetProductsGems, GetChestItems and GetGoldItems respectively.
        /// </summary>
        public ListComponent cards;
        public ListComponent gemsReal;
        public ListComponent chestForGems;
        public ListComponent goldForGems;
        
        /// <summary>
        /// Filled, shown or hidden by UpdateStarterPack depending on whether a starter pack product
        /// exists and is available.
        /// </summary>
        public ShopStarterPackButtonComponent starterPackButton;
        
        /// <summary>
        /// Fills the lists once at init so the panel has content even before its first show.
        /// </summary>
        public override void OnInit()
        {
            base.OnInit();
            
            this.UpdateAll();
        }
        
        /// <summary>
        /// The refresh runs before subscribing because callbacks are removed while hidden, so
        /// changes made during that time would otherwise never reach the panel.
        /// </summary>
        public override void OnShowBegin()
        {
            base.OnShowBegin();
            
            this.UpdateAll();
            this.RegisterEvents();
        }
        
        public override void OnHideBegin()
        {
            base.OnHideBegin();
            
            this.UnregisterEvents();
        }

        /// <summary>
        /// The child's anchored y is negated, so a child at y = -400 gives a target of (0, 400); x
        /// is always 0, so only a vertical position is requested.
        /// </summary>
        public void MoveTo(WindowComponent comp)
        {
            this.scrollRect.MoveTo(new Vector2(0f, -comp.GetRectTransform().anchoredPosition.y));
        }

        /// <summary>
        /// ShopChanged and HeroCardsChanged both trigger a full SetInfo. The seconds registration
        /// takes two handlers: one refreshes the caption and the other rebuilds only the card list.
        /// Each handler is a method group, so UnregisterEvents can remove the same delegates.
        /// </summary>
        public void RegisterEvents()
        {
            var profile = SocialUtils.GetActive().GetLocalProfile();
            profile.AddCallback(CallbackEventType.ShopChanged, this.SetInfo);
            profile.AddCallback(CallbackEventType.HeroCardsChanged, this.SetInfo);
            PurchasesManager.RegisterSecondsForCardsChange(this.UpdateCardsCaption, this.DoChangeCards);
            PurchasesManager.RegisterStarterPackCompleted(this.UpdateStarterPack);
        }

        /// <summary>
        /// Must mirror RegisterEvents exactly, or a hidden panel keeps reacting to profile and
        /// purchase events.
        /// </summary>
        public void UnregisterEvents()
        {
            var profile = SocialUtils.GetActive().GetLocalProfile();
            profile.RemoveCallback(CallbackEventType.ShopChanged, this.SetInfo);
            profile.RemoveCallback(CallbackEventType.HeroCardsChanged, this.SetInfo);
            PurchasesManager.UnregisterSecondsCardsChange(this.UpdateCardsCaption, this.DoChangeCards);
            PurchasesManager.UnregisterStarterPackCompleted(this.UpdateStarterPack);
        }

        public void UpdateAll()
        {
            this.SetInfo(SocialUtils.GetActive().GetLocalProfile());
        }

        /// <summary>
        /// Callbacks deliver an IProfile, which is cast with "as"; the list updates read
        /// profile.shop, so they need the cast to yield an ILocalProfile rather than null.
        /// </summary>
        public void SetInfo(IProfile profile)
        {
            var localProfile = profile as ILocalProfile;

            this.UpdateCardsList(localProfile);
            this.UpdateGemsList(localProfile);
            this.UpdateChestsGemsList(localProfile);
            this.UpdateChestsGoldList(localProfile);
            
            this.UpdateCardsCaption();
            this.UpdateStarterPack();
        }

        /// <summary>
        /// Called from SetInfo, from the starter-pack-completed event and after a successful
        /// starter pack purchase. The button callback captures the product fetched here, so a later
        /// refresh replaces it with the current product.
        /// </summary>
        public void UpdateStarterPack()
        {
            var product = PurchasesManager.GetProductStarterPack();
            if(product != null)
            {
                this.starterPackButton.SetInfo(product);
                this.starterPackButton.ShowHide(PurchasesManager.IsStarterPackAvailable());
                this.starterPackButton.SetCallback(() =>
                                                    {
                                                        this.DoStarterPackBuy(product);
                                                    });
            }
            else
            {
                this.starterPackButton.Hide();
            }
        }

        public void UpdateCardsCaption()
        {
            // Refreshed on each tick delivered through RegisterSecondsForCardsChange and on every
            // SetInfo.
            this.cardsCaption.SetText(this.keyCardsCaption, TextComponent.FormatValue(PurchasesManager.GetSecondsForCardsChange(), TextValueFormat.MinutesSecondsHard));
        }
        
        /// <summary>
        /// SetItems is given the item count and a per-index filler. The product is read into a
        /// local before the callback is built, so each button buys its own card.
        /// </summary>
        public void UpdateCardsList(ILocalProfile profile)
        {
            var items = profile.shop.GetCards();
            this.cards.SetItems<ShopCardItemComponent>(items.Length, (item, index) =>
                {
                    var product = items[index];
                    
                    item.SetInfo(profile, product, false);
                    item.SetCallback(() =>
                                {
                                    this.DoCardBuy(product);
                                });
                });
        }

        public void UpdateGemsList(ILocalProfile profile)
        {
            // Unlike the other lists, these products come from PurchasesManager, not from the
            // profile passed in.
            var items = PurchasesManager.GetProductsGems();
            this.gemsReal.SetItems<ShopGemsItemComponent>(items.Length, (item, index) =>
                {
                    var product = items[index];
                    
                    item.SetInfo(product);
                    item.SetCallback(() =>
                        {
                            this.DoGemsBuy(product);
                        });    
                });
        }

        public void UpdateChestsGemsList(ILocalProfile profile)
        {
            var items = profile.shop.GetChestItems();
            this.chestForGems.SetItems<ShopChestGemsItemComponent>(items.Length, (item, index) =>
                {
                    var product = items[index];
                    
                    item.SetInfo(product);
                    item.SetCallback(() =>
                        {
                            this.DoChestGemsBuy(product);
                        });    
                });
        }

        public void UpdateChestsGoldList(ILocalProfile profile)
        {
            var items = profile.shop.GetGoldItems();
            this.goldForGems.SetItems<ShopGoldItemComponent>(items.Length, (item, index) =>
                {
                    var product = items[index];
                    
                    item.SetInfo(product);
                    item.SetCallback(() =>
                    {
                        this.DoGoldBuy(product);
                    });  
                });
        }

        /// <summary>
        /// Triggered through PurchasesManager when the card offer changes; it rebuilds only the
        /// card list, not the other lists.
        /// </summary>
        public void DoChangeCards()
        {
            this.UpdateCardsList(SocialUtils.GetActive().GetLocalProfile());
        }

        /// <summary>
        /// The offline check comes first, so no loader appears without a connection. The purchase
        /// starts inside the loader's show callback. The loader is hidden whatever the result, and
        /// the result is only logged here.
        /// </summary>
        public void DoGemsBuy(ProductGemsTO product)
        {
            Debug.Log("DoGemsBuy");
            
            if (SocialUtils.IsOfflineMode() == true)
            {
                OfflineManager.instance.ShowNoInternet();
            }
            else
            {
                WindowSystem.ShowAsyncLoader(() =>
                    {
                        PurchasesManager.Purchase(product, result =>
                            {
                                WindowSystem.HideAsyncLoader();
                                Debug.Log("Result: " + result);
                            });
                    });
            }
        }

        /// <summary>
        /// No offline check is made here; the popup receives the local profile and the card item
        /// and handles the purchase itself.
        /// </summary>
        public void DoCardBuy(ProfileShop.CardItem product)
        {
            Debug.Log("DoCardBuy");

            WindowSystem.Show<ShopCardPopupScreen>(x =>
                                                 {
                                                     x.OnParametersPass(SocialUtils.GetActive().GetLocalProfile(), product);
                                                 });
        }

        /// <summary>
        /// Same flow as DoGemsBuy, but product.chestId is passed to Purchase as an extra argument.
        /// A true result re-runs UpdateStarterPack so the button reflects the pack's new
        /// availability.
        /// </summary>
        public void DoStarterPackBuy(ProductStarterPackTO product)
        {
            Debug.Log("DoStarterPackBuy");
            
            if (SocialUtils.IsOfflineMode() == true)
            {
                OfflineManager.instance.ShowNoInternet();
            }
            else
            {
                WindowSystem.ShowAsyncLoader(() =>
                    {
                        PurchasesManager.Purchase(product, result =>
                            {
                                WindowSystem.HideAsyncLoader();
                                Debug.Log("Result: " + result);

                                if (result == true)
                                {
                                    this.UpdateStarterPack();
                                }
                            }, product.chestId);
                    });
            }
        }

        /// <summary>
        /// The editable profile is captured before the confirmation opens and is used later in the
        /// network callback. The screen is told whether gems cover the price: for example, 120 gems
        /// against a price of 100 passes true, and 80 against 100 passes false.
        /// </summary>
        public void DoChestGemsBuy(ProfileShop.ChestItem product)
        {
            var profile = SocialUtils.GetActive().GetLocalProfileForEdit();
            
            Debug.Log("DoChestGemsBuy");
            
            WindowSystem.Show<ShopConfirmationScreen>(x =>
                                                      {
                                                          x.OnParametersPass(profile.resources.gems >= product.price, result =>
                                                          {
                                                              // Only a confirmed result sends the request; any
                                                              // other result closes the flow with no network call.
                                                              if (result == true)
                                                              {
                                                                  WindowSystem.ShowAsyncLoader(() =>
                                                                      {
                                                                          NetworkManager.BuyShopFair(product.id, (response) =>
                                                                          {
                                                                              WindowSystem.HideAsyncLoader();

                                                                              // Gems are subtracted locally only after the server
                                                                              // reports no error. On error the message is logged
                                                                              // and the profile is left unchanged.
                                                                              if (response.WithError() == false)
                                                                              {
                                                                                  profile.SubtractResources(new CostResources()
                                                                                  {
                                                                                      gems = product.price
                                                                                  });
                                                                                  // The chest is opened with the server's response
                                                                                  // data, so its contents come from the response
                                                                                  // rather than from local state.
                                                                                  ChestsManager.OpenChestCustom(product.chestId, response.data);
                                                                              }
                                                                              else
                                                                              {
                                                                                  Debug.LogError(response.error.text);
                                                                              }
                                                                          });
                                                                      });
                                                              }
                                                          });
                                                      });
            
        }

        /// <summary>
        /// Follows the same confirmation, loader and request flow as DoChestGemsBuy, but delivers
        /// gold instead of a chest.
        /// </summary>
        public void DoGoldBuy(ProfileShop.GoldItem product)
        {
            var profile = SocialUtils.GetActive().GetLocalProfileForEdit();

            Debug.Log("DoGoldBuy");

            // The affordability flag again compares gems with the price, because gold here is
            // bought with gems.
            WindowSystem.Show<ShopConfirmationScreen>(x =>
                                                      {
                                                          x.OnParametersPass(profile.resources.gems >= product.price, result =>
                                                          {
                                                              if (result == true)
                                                              {
                                                                  WindowSystem.ShowAsyncLoader(() =>
                                                                      {
                                                                          NetworkManager.BuyShopFair(product.id, (response) =>
                                                                          {
                                                                              WindowSystem.HideAsyncLoader();

                                                                              if (response.WithError() == false)
                                                                              {
                                                                                  // On success, two local changes are applied in
                                                                                  // order: the gem price is subtracted, then
                                                                                  // product.gold is added. For example, with 500 gems,
                                                                                  // a price of 50 and 1000 gold, the profile ends with
                                                                                  // 450 gems and 1000 more gold.
                                                                                  profile.SubtractResources(new CostResources()
                                                                                  {
                                                                                      gems = product.price
                                                                                  });
                                                                                  profile.AddResources(new CostResources()
                                                                                  {
                                                                                      gold = product.gold
                                                                                  });
                                                                              }
                                                                              else
                                                                              {
                                                                                  // A failed request is only logged; neither resource
                                                                                  // is changed and no message is shown to the player
                                                                                  // here.
                                                                                  Debug.LogError(response.error.text);
                                                                              }
                                                                          });
                                                                      });
                                                              }
                                                          });
                                                      });
        }
    }
}
