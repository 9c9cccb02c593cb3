/*
 * Runs the chest-opening sequence as a chain of tap handlers on WindowSystemInput's
 * any-pointer-down event. SetInfo shows the closed chest with its header and a loader. SetData
 * later fills the card list and hides the loader; the first tap after the show ends opens the
 * chest only once that data is present. A second tap skips to the opened state and a third flips
 * every card. Once all cards are clicked, a final tap invokes onEnd. Each handler removes itself
 * and adds the next, and OnHideBegin removes all four.
 */
namespace BRINOLIO.UI.Mobile.Craft.OpenChest.Components {
    using UnityEngine;
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Components;
    using UnityEngine.UI.Windows.Animations;
    using BRINOLIO.Database;
    using BRINOLIO.ServerApi;
    using BRINOLIO.Managers;
    using BRINOLIO.Managers.SocialPlatforms;

    public class CardsComponent : WindowComponent {

        public WindowComponent chestContainer;
        public LinkerComponent chestViewContainer;
        public CardComponent source;
        public ListComponent list;
        public TextComponent gold;
        public TextComponent gems;
        public TextComponent count;
        public LinkerComponent loaderLinker;

        public TextComponent souls;
        public ImageComponent soulsIcon;

        public LinkerComponent chestHeaderLinker;
        public LinkerComponent tapToOpenLinker;

        TextComponent chestHeader;
        TextComponent tapToOpen;

        public TextComponent youHaveGold;
        public TextComponent youHaveGems;

        public UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey keyYouHave;

        public Animator animator;

        public string animatorShowTrigger;

        /// <summary>
        /// Null until SetData runs; DoFirstClick ignores taps while it is null.
        /// </summary>
        ChestDropResponseTO.CardTO[] cards;
        System.Action onEnd;
        ChestView chestView;
        IProfile profile;
        CardComponent currentCard;

        int goldValue;
        int gemsValue;
        /// <summary>
        /// May be null, in which case OnChestOpened hides the souls text.
        /// </summary>
        ChestDropResponseTO.CardTO soulsValue;

        public void SetData(int gold, int gems, ChestDropResponseTO.CardTO souls, ChestDropResponseTO.CardTO[] cards) {

            this.cards = cards;
            goldValue = gold;
            gemsValue = gems;
            soulsValue = souls;

            // Captured by every item callback of this SetData call. Each card counts once because
            // its callback removes itself before counting, and the last card to be clicked arms
            // the end tap.
            var cardsClickedCount = 0;
            this.list.SetItems<CardComponent>(cards.Length, (item, index) => {

               // Uses the profile stored by SetInfo, so SetInfo must run before SetData.
               item.SetInfo(profile, cards[index]);
                item.SetCallback(() => {

                        item.RemoveAllCallbacks();
                        item.DoClick();

                        ++cardsClickedCount;
                        if (cardsClickedCount >= cards.Length) {

                            DoCardsCompleted();

                        }
                });
                item.Show();

            });
            this.loaderLinker.Hide();
        }

        public void SetInfo(IProfile profile, ChestInfo chestInfo, System.Action onEnd) {

            this.cards = null;
            this.profile = profile;
            this.onEnd = onEnd;
            this.chestHeaderLinker.Get(ref chestHeader);
            this.tapToOpenLinker.Get(ref tapToOpen);
            this.loaderLinker.Show();

            this.chestHeader.SetText(chestInfo.title);

            this.chestViewContainer.prefabNoResource = chestInfo.view;
            // The chest view is instantiated from chestInfo.view, which is set as the linker's
            // prefab just before Get; OnHideEnd unloads it.
            chestView = this.chestViewContainer.Get<ChestView>();
            
            // Gold and gems stay hidden until OnChestOpened shows them, and only for positive
            // amounts.
            this.gold.Hide(AppearanceParameters.Default().ReplaceImmediately());
            this.gems.Hide(AppearanceParameters.Default().ReplaceImmediately());
            this.chestContainer.Show();

        }

        public override void OnShowEnd()
        {

            base.OnShowEnd();

            // Listening starts only after the show animation ends, so taps made during it are not
            // taken as the first tap.
            WindowSystemInput.onAnyPointerDown.AddListener(this.DoFirstClick);

        }

        public override void OnHideBegin() {

            base.OnHideBegin();
            
            WindowSystemInput.onAnyPointerDown.RemoveListener(this.DoFirstClick);
            WindowSystemInput.onAnyPointerDown.RemoveListener(this.DoSecondClick);
            WindowSystemInput.onAnyPointerDown.RemoveListener(this.DoThirdClick);
            WindowSystemInput.onAnyPointerDown.RemoveListener(this.DoEndClick);

        }

        public override void OnHideEnd() {

            base.OnHideEnd();

            this.chestViewContainer.Unload();
            
        }

        void OnChestOpened() {

            // Both the chest view's open callback and DoSecondClick call this method; once the
            // list is visible, the second call returns here.
            if (this.list.IsVisible() == true) return;

            this.list.Show();

            animator.SetTrigger(animatorShowTrigger);

            this.chestContainer.Hide();

            this.gold.SetValue(goldValue);
            this.gold.ShowHide(goldValue > 0);
            this.gems.SetValue(gemsValue);
            this.gems.ShowHide(gemsValue > 0);

            if (soulsValue != null) {
                this.souls.SetText(string.Format("x{0}", soulsValue.count));
                this.souls.ShowHide(soulsValue.count > 0);
                this.soulsIcon.SetImage(HeroesManager.GetInfo(soulsValue.heroId, 0).soulIcon);


            } else {

                this.souls.Hide();

            }

            TweenerGlobal.instance.removeTweens(this);

            // The profile balance is taken as already including the drop. For example, 1000 gold
            // with a 150 drop shows 850, then after a 2 second delay counts up to 1000 over 1
            // second.
            var curGold = (this.profile as ILocalProfile).resources.gold;
            var curGems = (this.profile as ILocalProfile).resources.gems;

            this.youHaveGold.SetText(this.keyYouHave, curGold - goldValue);
            TweenerGlobal.instance.addTween(this.youHaveGold, 1f, curGold - goldValue, curGold).delay(2f).tag(this).onUpdate((obj, value) => {

                this.youHaveGold.SetText(this.keyYouHave, Mathf.RoundToInt(value));

            });

            this.youHaveGems.SetText(this.keyYouHave, curGems - gemsValue);
            TweenerGlobal.instance.addTween(this.youHaveGems, 1f, curGems - gemsValue, curGems).delay(2f).tag(this).onUpdate((obj, value) => {

                this.youHaveGems.SetText(this.keyYouHave, Mathf.RoundToInt(value));

            });

            // Removes DoSecondClick in case the chest finished opening before a second tap, then
            // arms the card-flip tap.
            WindowSystemInput.onAnyPointerDown.RemoveListener(this.DoSecondClick);
            WindowSystemInput.onAnyPointerDown.AddListener(this.DoThirdClick);

        }

        void DoCardsCompleted() {

            WindowSystemInput.onAnyPointerDown.AddListener(this.DoEndClick);

        }

        public void DoFirstClick() {

            if (this.cards == null) return;

            this.chestView.Open(this.OnChestOpened);

            this.chestHeader.Hide();
            this.tapToOpen.Hide();

            WindowSystemInput.onAnyPointerDown.RemoveListener(this.DoFirstClick);
            WindowSystemInput.onAnyPointerDown.AddListener(this.DoSecondClick);

        }

        public void DoSecondClick() {

            this.OnChestOpened();

            WindowSystemInput.onAnyPointerDown.RemoveListener(this.DoSecondClick);

        }

        public void DoThirdClick() {

            // Click on each item runs the callback set in SetData, which flips and counts the
            // card. With no cards no callback runs, so the end tap is armed directly.
            this.list.ForEach<CardComponent>((item, index) => item.Click());
            if (this.cards.Length == 0) this.DoCardsCompleted();

            WindowSystemInput.onAnyPointerDown.RemoveListener(this.DoThirdClick);

        }

        public void DoEndClick() {
            
            // Removed before onEnd runs, so the callback fires once even if more taps arrive.
            WindowSystemInput.onAnyPointerDown.RemoveListener(this.DoEndClick);

            if (this.onEnd != null) {
                this.onEnd.Invoke();
            }

        }

    }

}
