/*
 * Fills a carousel with news entries and wires up each entry's buttons. Init marks loading and
 * reads the news list from NewsManager. When a list exists, one NewsItemComponent per item is
 * built asynchronously and loading ends in the completion callback; with no list, loading ends at
 * once. Each item stores its entry, shows or hides its two buttons from the entry's fields, sets
 * localized texts and loads its image by web or stream request.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Extensions;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Animations;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Menu.MainTab.Components {
    using BRINOLIO.Database;
    using BRINOLIO.Managers;
    using BRINOLIO.ServerApi;
    using BRINOLIO.UI.Menu.TopMenu;

    public class NewsComponent : CarouselComponent {

        public NewsComponent() {
            
        }

        public void Init() {

            this.BeginLoad();
            var list = NewsManager.GetNews();
            if (list != null) {

                this.SetInfo(list, () => {
                    
                    this.EndLoad();

                });

            } else {
                
                this.EndLoad();

            }
            
        }
        
        public void SetInfo(NewsResponseTO data, System.Action callback) {
            
            // The item count comes from data.items.Length. Each created item copies the carousel
            // source's transform settings before its entry is applied, and callback runs once the
            // async build has finished.
            this.SetItemsAsync<NewsItemComponent>(data.items.Length, () => {
                
                callback.Invoke();
                
            }, (item, index) => {

                item.SetTransformAs(this.source);
                item.SetInfo(data.items[index]);
                
            });

        }

    }

    public class NewsItemComponent : WindowComponent, UnityEngine.UI.Windows.Components.ICarouselItemAlpha, UnityEngine.UI.Windows.Components.ICarouselItemCanvas {

        public LinkerComponentProxy actionButton;
        public LinkerComponentProxy webButton;
        public ImageComponent image;
        public TextComponent header;
        public TextComponent date;
        public TextComponent text;
        public CanvasLinker canvasLinker;
        public CanvasGroup canvasGroup;
        
        private NewsResponseItemTO data;
        
        public override void OnShowBegin() {
            
            base.OnShowBegin();
            
            // Button visibility is applied again on each show, but only after SetInfo has stored
            // an entry.
            if (this.data != null) this.UpdateButtons();

        }

        public void UpdateButtons() {

            // The action button shows when openTabIndex is 0 or more, and the web button shows
            // when showMoreLink is non-empty. For example, openTabIndex -1 with a link shows only
            // the web button.
            this.actionButton.component.ShowHide(this.data.openTabIndex >= 0);
            this.webButton.component.ShowHide(string.IsNullOrEmpty(this.data.showMoreLink) == false);
            
        }

        void ICarouselItemCanvas.SetSiblingIndex(int index) {

            if (this.canvasLinker != null) {
                // The carousel index becomes the canvas order offset. Items without a CanvasLinker
                // ignore it.
                this.canvasLinker.orderDelta = index;
                this.canvasLinker.UpdateOrderDelta();
            }
            
        }

        void ICarouselItemAlpha.SetCarouselAlpha(float value) {

            this.canvasGroup.alpha = value;

        }

        public void SetInfo(NewsResponseItemTO data) {

            this.data = data;

            this.UpdateButtons();
            
            // These callbacks capture the data parameter of this call, not the stored field.
            this.actionButton.Get<ButtonComponent>().SetCallback(() => {
                
                // Loads the map named by campaignCenterToMapId, then hands it to the open
                // TopMenuScreen together with the entry's tab and sub-tab indexes.
                var map = BaseManager<MapsManager>.instance.LoadMap(data.campaignCenterToMapId);
                var topMenu = WindowSystem.FindOpened<BRINOLIO.UI.Menu.TopMenu.TopMenuScreen>();

                topMenu.OnTabSelect(data.openTabIndex, data.openSubTabIndex, map);

            });
            this.webButton.Get<ButtonComponent>().SetCallback(delegate() {

                // For voting entries, the link gets the local server user id as name. The key is
                // the MD5 of that id, with a fixed suffix added first when the product is
                // purchased. The URL opens only inside the product lookup callback.
                if (data.bakerVoting == true) {

                    PurchasesManager.GetProduct("com.zw.brinolio.a.royal", (prod) => {
                        var isPurchased = PurchasesManager.IsPurchased(prod);
                        var userId = SocialUtils.GetActive().GetLocalProfile().serverUserId;
                        Application.OpenURL(string.Format("{0}?name={1}&key={2}", data.showMoreLink, userId, MathEncrypt.Md5(userId + (isPurchased == true ? "_is_backer_" : string.Empty))));
                    });
                    
                } else {

                    Application.OpenURL(data.showMoreLink);

                }

            });

            this.actionButton.Get<ButtonComponent>().SetText(LocalizationSystem.Get(data.buttonTab));
            this.webButton.Get<ButtonComponent>().SetText(LocalizationSystem.Get(data.buttonMore));

            // imageWebRequest decides whether the same imagePath is loaded by a web request or a
            // stream request.
            if (data.imageWebRequest == true) {
                this.image.SetImage(ResourceAuto.CreateWebRequest(data.imagePath));
            } else {
                this.image.SetImage(ResourceAuto.CreateStreamRequest(data.imagePath));
            }

            this.header.SetText(LocalizationSystem.Get(data.header));
            this.date.SetText(LocalizationSystem.Get(data.date));
            this.text.SetText(LocalizationSystem.Get(data.text));

        }

    }

}
